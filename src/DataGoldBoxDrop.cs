/// <summary>
/// Plain record holding a level and two double probabilities, unchecked.
/// </summary>
public class DataGoldBoxDrop
{
	public DataGoldBoxDrop ()
	{
	}
	
	public int level{get;set;}
	public double probability{get;set;}
	public double firstPro{get;set;}
}
