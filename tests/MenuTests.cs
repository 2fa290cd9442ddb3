using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J2_StartMainMenuOpensUnlockedLevels()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 3);
        var go = new GameObject("MainMenu");
        var menu = go.AddComponent<MainMenuController>();
        menu.allLevels = new[] { new GameObject("L1"), new GameObject("L2"), new GameObject("L3"), new GameObject("L4") };
        foreach (var l in menu.allLevels) l.AddComponent<Button>().interactable = false;

        menu.Start_MainMenu();

        Assert.Equal(new[] { true, true, true, false }, System.Array.ConvertAll(menu.allLevels, l => l.GetComponent<Button>().interactable));
    }
}
