/// <summary>
/// Plain record of settable element properties with an empty constructor. Every value is stored as
/// given; exp, needexp and attack are plain integers with no range checks or links between them.
/// </summary>
public class DataElement
{
	public DataElement ()
	{
	}
	
	public int id{get;set;}
	public int level{get;set;}
	public int style{get;set;}
	public int colorType{get;set;}
	public int pid{get;set;}
	public int skillDistValue{get;set;}
	public int skillstyle{get;set;}
	public int attack{get;set;}
	public int force{get;set;}
	public int exp{get;set;}
	public int needexp{get;set;}
	public string atlas{get;set;}
	public string icon{get;set;}
	public int attackBlood{get;set;}
	public int pantaoNum{get;set;}
	public int xiandanNum{get;set;}
	public string tip_pic{get;set;}
	public string heroPic{get;set;}
    public string ballTips{ get; set; }
}
