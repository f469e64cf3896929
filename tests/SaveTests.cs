/*
 * Checks FileFunctions in two ways. First, a UserData object with nested stats and settings is
 * saved to a temp file and loaded back intact; the file text does not show its field names, and a
 * missing file loads as null. Second, EncryptDecrypt changes only some characters and is undone by
 * the same key with the false flag.
 */
using System.IO;
using Xunit;

public class FileFunctionsTests
{
    [Fact]
    public void SaveThenLoadGivesBackTheUserData()
    {
        // A fresh GUID in the name keeps each run's save file apart from earlier ones.
        string path = Path.Combine(Path.GetTempPath(), "predator-save-" + System.Guid.NewGuid().ToString("N") + ".txt");
        UserData data = new UserData();
        data.GameStats.moneyBalance = 1234;
        data.GameStats.totalKills = new KillList { hipster = 7 };
        data.GameStats.unlockedCharacters = new[] { People.PeopleType.Cowboy };
        data.SystemSettings.aimSensitivity = 0.25f;

        FileFunctions.Save<UserData>(path, data);
        UserData back = FileFunctions.Load<UserData>(path);

        // The field name is absent from the written text, so the save is not plain serialized
        // text.
        Assert.DoesNotContain("moneyBalance", File.ReadAllText(path));
        Assert.Equal(1234, back.GameStats.moneyBalance);
        Assert.Equal(7, back.GameStats.totalKills.hipster);
        Assert.Equal(new[] { People.PeopleType.Cowboy }, back.GameStats.unlockedCharacters);
        Assert.Equal(0.25f, back.SystemSettings.aimSensitivity);
        Assert.Null(FileFunctions.Load<UserData>(path + ".missing"));
    }

    [Fact]
    public void CipherShiftsOnlyPrintableRangeAndDecryptsBack()
    {
        string text = "Raaawr! \u00fa\n\u0100";
        string secret = FileFunctions.EncryptDecrypt(text, 40);

        Assert.NotEqual(text, secret);
        Assert.Equal('\n', secret[text.IndexOf('\n')]);
        Assert.Equal('\u0100', secret[secret.Length - 1]);
        Assert.Equal((char)66, FileFunctions.EncryptDecrypt("\u00fa", 40)[0]);
        Assert.Equal(text, FileFunctions.EncryptDecrypt(secret, 40, false));
    }
}
