/// <summary>
/// Plain record of one drama line's settable properties; nothing is computed.
/// </summary>
public class DataDrama
{
	public DataDrama ()
	{
	}
	
	public int levelId{get;set;}
	public string talker{get;set;}
	public int talkerColor{get;set;}
	public string contents{get;set;}
}
