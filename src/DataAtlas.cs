/// <summary>
/// Plain record of settable atlas properties with an empty constructor; nothing is computed or
/// checked.
/// </summary>
public class DataAtlas {
	public DataAtlas () {}
	public int ID{get;set;}
	public int style{get;set;}
	public string qualityD{get;set;}
	public string pic{get;set;}
	public int atlasID{get;set;}
	public int innerOrder{get;set;}
	public string contents{get;set;}
	public int levelappear{get;set;}
	public string name{get;set;}
}
