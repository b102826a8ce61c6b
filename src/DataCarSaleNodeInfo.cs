/*
 * Holds one entry of the car sale list, read from a server XML element: the product id and the
 * remaining count. Both fields stay zero when no element is given.
 */
using System.Xml;
using zenvodor.app.car;
using zenvodor.app.scene;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;


/// <summary>
/// 名称：CarSaleNodeInfo <para>
/// 描述：车辆销售列表数据项 <para>
/// </summary>

public class DataCarSaleNodeInfo
{
    
    public uint productId;                        
    public uint remainNum;                        

    /// <summary>
    /// 描述：客户端 <- 服务端 <para>
    /// </summary>
    public DataCarSaleNodeInfo(XmlElement xml = null)
    {
		
        // A missing attribute also leaves its field at zero. A value that is present but not a
        // valid unsigned number makes XmlConvert throw.
        if (xml == null) {
			
            return;
			
        }
		
        if (xml.HasAttribute("productId")) {
			
            productId = XmlConvert.ToUInt32(xml.GetAttribute("productId"));
			
        }
		
        // The server sends the count as restNum, and it is kept in remainNum.
        if (xml.HasAttribute("restNum")) {
			
            remainNum = XmlConvert.ToUInt32(xml.GetAttribute("restNum"));
			
        }
        
    }
    
}
