/*
 * Tests the data-access classes and LanguageManager against a database built fresh for each test.
 * xUnit creates a new instance per test. The constructor points Host.PersistentDataPath at a new
 * temp folder, installs an InterfaceManager and runs DBInitialize.InitDB, and Dispose deletes the
 * folder. The asserted counts pin the seeded state: 35 language rows, and empty colour and
 * animation tables.
 */
using System;
using System.IO;
using Xunit;
using L = LanguageManager.Language_Type;

[Collection("engine")]
public class DataLayerTests : IDisposable
{
    /// <summary>
    /// Each instance gets a folder named with a 32-hex-digit GUID, so rows added by one test never
    /// show up in another.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "dal_" + Guid.NewGuid().ToString("N"));

    public DataLayerTests()
    {
        Directory.CreateDirectory(dir);
        UnityEngine.Host.PersistentDataPath = dir;
        IOSManager.m_InterfaceManager = new InterfaceManager();
        DBInitialize.InitDB();
    }

    public void Dispose()
    {
        // The delete is recursive, so it also removes the database files InitDB created in the
        // folder.
        Directory.Delete(dir, true);
    }

    [Fact]
    public void LanguageRows()
    {
        var dal = new ALSARIX.DAL.Language();
        // An empty where clause counts every row.
        Assert.Equal(35, dal.GetRecordCount(""));
        Assert.True(dal.Add(new ALSARIX.Model.Language { Tips = "t1", English = "one" }));
        var m = dal.GetModel("Tips='t1'");
        Assert.Equal("one", m.English);
        Assert.Equal(5, dal.GetList("Tips like 'help%'").Tables[0].Rows.Count);
        Assert.Equal(23, dal.GetRecordCount("Tips like 'wenxintishi%'"));
        // The arguments are where clause, order column, then first and last row. Rows 2 to 4 by ID
        // give 3 rows, starting with imageTips.
        var page = dal.GetListByPage("", "ID", 2, 4).Tables[0];
        Assert.Equal(3, page.Rows.Count);
        Assert.Equal("imageTips", page.Rows[0]["Tips"]);
        // With no order column, the first row is the t1 row just added, ahead of the 35 seeded
        // rows.
        Assert.Equal("t1", dal.GetListByPage("", "", 1, 1).Tables[0].Rows[0]["Tips"]);
        m.English = "uno";
        Assert.True(dal.Update(m));
        Assert.Equal("uno", dal.GetModel("ID=" + m.ID).English);
        Assert.Equal("Press again to exit.", dal.GetModel("Tips='exit'").English);
        // Running InitDB again keeps the existing rows and adds none, so the count becomes 36, not
        // 70.
        DBInitialize.InitDB();
        Assert.Equal(36, dal.GetRecordCount(""));
        // Delete with no arguments empties the whole table.
        Assert.True(dal.Delete());
        Assert.Equal(0, dal.GetRecordCount(""));
        Assert.Null(dal.GetModel("Tips='t1'"));
    }

    [Fact]
    public void ColorCodeRows()
    {
        var dal = new ALSARIX.DAL.ColorCode();
        // An empty table reports 1 as its max id.
        Assert.Equal(1, dal.GetMaxId());
        foreach (string name in new[] { "red", "green", "blue" })
        {
            // Each new ID comes from GetMaxId, giving ids 1, 2 and 3. R is the name length: red 3,
            // green 5, blue 4.
            Assert.True(dal.Add(new ALSARIX.Model.ColorCode { ID = dal.GetMaxId(), ColorName = name, ColorCoded = "#" + name, R = name.Length }));
        }
        Assert.Equal(4, dal.GetMaxId());
        Assert.True(dal.Exists(2));
        Assert.False(dal.Exists(9));
        var m = dal.GetModel(2);
        Assert.Equal("green", m.ColorName);
        Assert.Equal(5, m.R);
        Assert.False(m.G.HasValue);
        // R=3 or R=4 matches red and blue.
        Assert.Equal(2, dal.GetList("R=3 or R=4").Tables[0].Rows.Count);
        Assert.Equal(3, dal.GetRecordCount(""));
        // With no order column the first row is blue, the last one added.
        Assert.Equal("blue", dal.GetListByPage("", "", 1, 2).Tables[0].Rows[0]["ColorName"]);
        m.G = 128;
        Assert.True(dal.Update(m));
        Assert.Equal(128, dal.GetModel(2).G);
        Assert.True(dal.Delete(3));
        Assert.False(dal.Exists(3));
        // DeleteList takes a comma-separated id list.
        Assert.True(dal.DeleteList("1,2"));
        Assert.Equal(0, dal.GetRecordCount(""));
    }

    [Fact]
    public void ModelAnimationRows()
    {
        var dal = new ALSARIX.DAL.ModelAnimation();
        int id = dal.Add(new ALSARIX.Model.ModelAnimation { ModelName = "spire", AnimationName = "daiji", ChangAnimationName = "Dance", AudioIsLoop = 1 });
        int id2 = dal.Add(new ALSARIX.Model.ModelAnimation { ModelName = "Plane", AnimationName = "fly" });
        Assert.Equal(1, id);
        Assert.Equal(2, id2);
        // Add returns the new id, here 1 and then 2. GetMaxId then returns one past the highest,
        // 3.
        Assert.Equal(3, dal.GetMaxId());
        Assert.True(dal.Exists(id2));
        var m = dal.GetModel(id);
        Assert.Equal("Dance", m.ChangAnimationName);
        Assert.Equal(1, m.AudioIsLoop);
        Assert.Single(dal.GetList("ModelName='Plane'").Tables[0].Rows);
        Assert.Equal(2, dal.GetRecordCount(""));
        // Ordered by ModelName, "Plane" comes before "spire".
        Assert.Equal("Plane", dal.GetListByPage("", "ModelName", 1, 1).Tables[0].Rows[0]["ModelName"]);
        m.AudioIsLoop = 0;
        Assert.True(dal.Update(m));
        Assert.Equal(0, dal.GetModel(id).AudioIsLoop);
        Assert.True(dal.Delete(id));
        Assert.True(dal.DeleteList(id2.ToString()));
        Assert.Equal(0, dal.GetRecordCount(""));
        // Ids are not reused: after every row is deleted, the next Add still gets 3.
        Assert.Equal(3, dal.Add(new ALSARIX.Model.ModelAnimation { ModelName = "x" }));
    }

    [Fact]
    public void TipComesInFiveLanguages()
    {
        Assert.Equal("再按一次退出", LanguageManager.GetTipsText("exit", L.chinese));
        Assert.Equal("Press again to exit.", LanguageManager.GetTipsText("exit", L.english));
        Assert.Equal("한 번 더 누르면 종료돼요.", LanguageManager.GetTipsText("exit", L.korean));
        Assert.Equal("もう一度押すと終了します。", LanguageManager.GetTipsText("exit", L.japanese));
        // The preparation1 slot holds the French text for exit.
        Assert.Equal("Appuie encore une fois pour quitter.", LanguageManager.GetTipsText("exit", L.preparation1));
    }

    [Fact]
    public void QuotesInTipsAreEscaped()
    {
        // An apostrophe in both key and value must survive Add and the GetTipsText lookup.
        Assert.True(new ALSARIX.DAL.Language().Add(new ALSARIX.Model.Language { Tips = "it's", English = "l'x" }));
        Assert.Equal("l'x", LanguageManager.GetTipsText("it's", L.english));
    }
}
