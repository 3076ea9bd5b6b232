/// <summary>
/// Plain record of settable level properties. XYUISuccess reads shareContent from entries in
/// DataSource.levelMap: the value "0" hides the share button, and any other text is passed to the
/// share menu. No other field is used in the code shown.
/// </summary>
public class DataLevel
{
	public DataLevel ()
	{
	}
	
	public int id{get;set;}
	public string name{get;set;}
	public int energy{get;set;}
	public int background{get;set;}
	public string backPic{get;set;}
	public string grass_atlas{get;set;}
	public string sprites{get;set;}
	public int moveStep{get;set;}
	public string goal1{get;set;}
	public int goal1id{get;set;}
	public int goal1_num{get;set;}
	public string goal2{get;set;}
	public int goal2id{get;set;}
	public int goal2_num{get;set;}
	public string goal3{get;set;}
	public int goal3id{get;set;}
	public int goal3_num{get;set;}
	public string atlas{get;set;}
	public string mapdata{get;set;}
	public int openlimit1{get;set;}
	public string  openlimit2{get;set;}
	public int paotaoNum{get;set;}
	public string shareContent{get;set;}
}
