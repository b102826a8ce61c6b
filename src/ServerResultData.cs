/// <summary>
/// Holds one server-area entry, with id, name, status, recommended flag, selection state and area.
/// </summary>
public class ServerResultData
{
	//区服ID
	public string id;
	
	//区服名称		
	public string name;
	
	//区服状态		
	public string status;

	//推荐  ture 是  fasle 否
	public bool is_update;
	
	//选择状态:0 未选中  1选中
	public int role;
	
	public  string area;

	
}
