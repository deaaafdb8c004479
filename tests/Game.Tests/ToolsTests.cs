using GameAnalyticsSDK;
using Generator;
using MatrixManipulation;

/// <summary>
/// The developer tools: the level generator's panels, the matrix transforms, the GameAnalytics
/// studio and game lists, and an image sized to its sprite's border in edit mode.
/// </summary>
public class ToolsTests
{
    [Fact]
    public void GeneratorUiShowsOnlyTheChosenPanelUnderItsTitle()
    {
        Scene.Fresh();
        // What the generator scene holds: the menu with its panels, woken once they are set.
        GameObject menu = new GameObject("Generator");
        menu.SetActive(false);
        GeneratorUI ui = menu.AddComponent<GeneratorUI>();
        ui.panels = new[] { new GameObject("Grid"), new GameObject("Animals") };
        ui.title = new GameObject("Title").AddComponent<Text>();
        menu.SetActive(true);
        Assert.Same(ui, GeneratorUI.instance);

        ui.ChangeMenu("Animals");
        Assert.Equal("Animals", ui.title.text);
        Assert.False(ui.panels[0].activeSelf);
        Assert.True(ui.panels[1].activeSelf);

        ui.RefreshMenu();
        Assert.True(ui.panels[1].activeSelf);

        // An unknown name hides every panel and keeps the title.
        ui.ChangeMenu("Settings");
        Assert.Equal("Animals", ui.title.text);
        Assert.False(ui.panels[1].activeSelf);
    }

    [Fact]
    public void BorderSizedImageWaitsForItsSpriteAtALayoutRebuild()
    {
        Scene.Fresh();
        // An image in edit mode, its sprite not yet chosen.
        GameObject frame = new GameObject("Frame", typeof(RectTransform), typeof(Image));
        AutoBorderSize border = frame.AddComponent<AutoBorderSize>();
        RectTransform rect = frame.GetComponent<RectTransform>();
        rect.offsetMax = new Vector2(1f, 2f);

        // The layout rebuild's calls, as the engine makes them.
        border.SetLayoutHorizontal();
        border.SetLayoutVertical();

        Assert.Equal(new Vector2(1f, 2f), rect.offsetMax);
    }

    [Fact]
    public void MatrixRotationsAndFlipsMoveEachCellToItsPlace()
    {
        // 0 1 2 / 3 4 5 / 6 7 8
        int[] m = Matrix.BlankMatrix(3);

        Assert.Equal(new[] { 6, 3, 0, 7, 4, 1, 8, 5, 2 }, Matrix.Rotate90(m));
        Assert.Equal(new[] { 2, 5, 8, 1, 4, 7, 0, 3, 6 }, Matrix.Rotate270(m));
        Assert.Equal(new[] { 8, 7, 6, 5, 4, 3, 2, 1, 0 }, Matrix.Rotate180(m));
        Assert.Equal(new[] { 2, 1, 0, 5, 4, 3, 8, 7, 6 }, Matrix.FlipHorizontally(m));
        Assert.Equal(m, Matrix.Rotate270(Matrix.Rotate90(m)));
    }

    [Fact]
    public void StudioListsNameStudiosAndTheirGamesDistinctly()
    {
        List<Studio> studios = new List<Studio>
        {
            new Studio("Acorn", "s1", new List<Game> { new Game("Puzzle", 1, "key1", "secret1"), new Game("Puzzle", 2, "key2", "secret2") }),
            new Studio("Acorn", "s2", null)
        };

        Assert.Equal(new[] { "-", "Acorn", "Acorn " }, Studio.GetStudioNames(studios));
        Assert.Equal(new[] { "Acorn", "Acorn " }, Studio.GetStudioNames(studios, false));
        Assert.Equal(new[] { "-" }, Studio.GetStudioNames(null));
        Assert.Equal(new[] { "-", "Puzzle", "Puzzle " }, Studio.GetGameNames(0, studios));
        Assert.Equal(new[] { "-" }, Studio.GetGameNames(1, studios));
    }
}
