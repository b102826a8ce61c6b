/*
 * Holds one entry of the refit (accessory) sale list, parsed from a server XML element. It reads
 * the product id, the remaining count from restNum, and userRestNum as a signed int.
 */
using System.Xml;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;


/// <summary>
/// 名称：RefitSaleNodeInfo <para>
/// 描述：配件销售列表数据项 <para>
/// </summary>
public class DataRefitSaleNodeInfo
{
    
    public uint productId;                            
    public uint remainNum;                              
    public int userRestNum;
    
    /// <summary>
    /// 描述：客户端 <- 服务端 <para>
    /// </summary>
    public DataRefitSaleNodeInfo(XmlElement xml)
    {
		
        // Unlike the car entry, there is no null check here, so an element must be passed. An
        // attribute that is absent leaves its field at zero.
        if (xml.HasAttribute("productId")) {
			
            productId = XmlConvert.ToUInt32(xml.GetAttribute("productId"));
			
        }
		
        if (xml.HasAttribute("restNum")) {
			
            remainNum = XmlConvert.ToUInt32(xml.GetAttribute("restNum"));
			
        }
		
        if (xml.HasAttribute("userRestNum")) {
			
            userRestNum = XmlConvert.ToInt32(xml.GetAttribute("userRestNum"));
			
        }
        
    }
    
}
