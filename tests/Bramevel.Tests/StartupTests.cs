using System.IO;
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
        form.Close();

        Assert.True(File.Exists("settings.json"));
        Assert.True(File.Exists("clips/clips.json"));
        Assert.True(File.Exists("sequences/sequences.json"));
    }
}
