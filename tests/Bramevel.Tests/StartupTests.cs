/*
 * Tests start the main form, inspect its private playlist and category fields by name, then close
 * it and check that its three JSON files exist as relative paths in the working folder; a separate
 * test checks that AddBorders places child controls on a panel's bottom and right edges.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bramevel.Types;
using Xunit;

namespace Bramevel.Tests;

/// <summary>
/// The whole program, as Program.Main starts it, in a fresh working directory.
/// </summary>
public class StartupTests : InTempFolder
{
    [Fact]
    public void FirstStartShowsTheWindowAndWritesItsFilesOnClose()
    {
        using var form = new Form1();
        form.Show();
        Application.DoEvents();

        Assert.Equal(4, Field<OutputList<PlaylistOutput>>(form, "playlists").Count);
        Assert.Single(Field<CategoryList>(form, "categories"));
        // The file checks come after Close because the test expects the files to be written on
        // closing.
        form.Close();

        Assert.True(File.Exists("settings.json"));
        Assert.True(File.Exists("clips/clips.json"));
        Assert.True(File.Exists("sequences/sequences.json"));
    }

    [Fact]
    public void BordersSitOnThePanelsEdges()
    {
        var panel = new Panel { Size = new Size(300, 200) };

        GlobalStatic.AddBorders(panel);

        // After reversing, edges[0] is the collection's last control; bottoms of 200 and rights of
        // 300 match the 300x200 panel size.
        var edges = panel.Controls.Cast<Control>().Reverse().ToList();
        Assert.Equal(new[] { 200, 300, 300, 200 }, new[] { edges[0].Bottom, edges[1].Right, edges[2].Right, edges[3].Bottom });
    }
}
