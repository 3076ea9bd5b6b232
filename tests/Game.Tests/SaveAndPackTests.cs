/*
 * Checks the two file formats outside the menu: the save archive and the packed data tables.
 * ResetStatics drops the singletons, so the next getInstance or read loads again from the folders
 * set by SetPaths. The save test writes through one instance, reads back through a new one, and
 * checks the file for a plain-text field name. The pack tests compare each packed table with its
 * source file text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveAndPackTests
{
	[Fact]
	public void SaveIsWrittenEncryptedAndReadBackByAFreshLoad()
	{
		TestGame.ResetStatics();
		EngineHost.SetPaths(Host.StreamingAssets(), TestGame.NewSaveFolder());
		LocalData save = LocalData.getInstance();
		// Adds the difference so the total is 37 whatever a new save starts with.
		save.addYuanbaoNum(37 - save.getYuanbaoNum());
		save.setHeroLevel(2, 4);
		save.addDaojuHuluNum(3);
		string file = File.ReadAllText(Path.Combine(TestGame.SaveFolder, "archive.db"));
		Assert.DoesNotContain("others", file);

		TestGame.ResetStatics();
		LocalData again = LocalData.getInstance();
		Assert.NotSame(save, again);
		Assert.Equal(37, again.getYuanbaoNum());
		Assert.Equal(4, again.getHeroLevel(2));
		Assert.Equal(save.getDaojuHuluNum(), again.getDaojuHuluNum());
	}

	[Fact]
	public void PackedTablesAreReadBackByName()
	{
		TestGame.ResetStatics();
		string folder = TestGame.NewSaveFolder();
		foreach (string name in new[] { "DataProps.json", "point.json" })
			File.Copy(Path.Combine(Host.StreamingAssets(), name), Path.Combine(folder, name));
		EngineHost.SetPaths(folder, folder);
		// Packs the two copied tables, then reads the pack back. A table that was never packed
		// comes back null.
		DataSource.zipAllData();
		DataSource.readAllVf();
		Assert.Equal(File.ReadAllText(Path.Combine(folder, "DataProps.json")), DataSource.getJsonFromZipFile("DataProps.json"));
		Assert.Equal(File.ReadAllText(Path.Combine(folder, "point.json")), DataSource.getJsonFromZipFile("point.json"));
		Assert.Null(DataSource.getJsonFromZipFile("DataShop.json"));
	}

	[Fact]
	public void ShippedPackHoldsTheShippedTables()
	{
		TestGame.ResetStatics();
		string assets = Host.StreamingAssets();
		EngineHost.SetPaths(assets, assets);
		// Every file in StreamingAssets except .db files must come out of the shipped pack with
		// the same text.
		DataSource.readAllVf();
		foreach (string file in Directory.GetFiles(assets))
			if (!file.EndsWith(".db"))
				Assert.Equal(File.ReadAllText(file), DataSource.getJsonFromZipFile(Path.GetFileName(file)));
	}
}
