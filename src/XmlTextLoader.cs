/*
 * Wraps an XmlTextReader for forward-only parsing: callers step through nodes with Read, check
 * NodeType and LocalName, then read the current element's attributes as strings and convert them,
 * falling back to defaults.
 */
using System.Xml;

public class XmlTextLoader
{
	private XmlTextReader reader;
	public XmlTextLoader(string Info,XmlNodeType TargetType)
	{
		// Info is parsed as XML text rather than opened as a path; a null resolver keeps external
		// resources such as a DTD from being fetched.
		reader = new XmlTextReader(Info, XmlNodeType.Document,null);
		reader.XmlResolver = null;
	}
    public XmlTextLoader(string path)
    {
        reader = new XmlTextReader(path);
        reader.XmlResolver = null;
    }
	public string GetAttribute(string AttributeName)
	{
		string Result = reader.GetAttribute(AttributeName);

		// A missing attribute yields an empty string instead of null, which the To* converters
		// turn into their default value.
		if (Result != null) return Result;	

		return string.Empty;
	}
	/// <summary>
	/// Attribute text to a number as the level rows read it: empty or non-numeric text gives
	/// DefaultValue instead of throwing. Numbers use the invariant culture, as XmlConvert does.
	/// </summary>
	public uint ToUInt32(string Value, uint DefaultValue = 0)
	{
		uint Result;
		return uint.TryParse(Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Result) ? Result : DefaultValue;
	}
	public int ToInt32(string Value, int DefaultValue = 0)
	{
		int Result;
		return int.TryParse(Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out Result) ? Result : DefaultValue;
	}
	public double ToDouble(string Value, double DefaultValue = 0)
	{
		double Result;
		return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Result) ? Result : DefaultValue;
	}
	public bool Read()
	{
		// Returns false once no nodes remain.
		return reader.Read();
	}
	
	//---------Get&&Set---------

	public XmlNodeType NodeType
	{
		get
		{
			return this.reader.NodeType;
		}

		set
		{
			
		}
	}
	
	public string LocalName
	{
		get
		{
			return this.reader.LocalName;
		}

		set
		{
			
		}
	}
}
