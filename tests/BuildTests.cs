/*
 * Checks the number shortener on int and long values, and SaveData's default damage range and its
 * save and reload through PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class BuildTests : HostTest
{
    [Fact]
    public void ToLettersShortensBigNumbers()
    {
        Assert.Equal("123", 123.toLetters());
        Assert.Equal("1.23M", 1234567.toLetters());
        Assert.Equal("1.23", Notifyme.toLetters(1234567890123));
    }

    [Fact]
    public void SaveDataRoundTripsThroughPlayerPrefs()
    {
        SaveData.LoadMe();
        Assert.Equal(5, SaveData.weaponDamageValueLow);
        Assert.Equal(10, SaveData.weaponDamageValueHigh);
        SaveData.currentLevel = 7;
        SaveData.weaponDamageValueHigh = 42;
        SaveData.SaveMe();
        // currentLevel is zeroed and the engine reset first, so the 7 read back has to come from
        // what SaveMe stored.
        SaveData.currentLevel = 0;
        Engine.Reset();
        SaveData.LoadMe();
        Assert.Equal(7, SaveData.currentLevel);
        Assert.Equal(42, SaveData.weaponDamageValueHigh);
    }
}
