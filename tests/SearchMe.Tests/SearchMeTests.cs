/*
 * Drives the real windows through their controls in a temporary folder tree, with all three saved
 * lists reset to empty before each test. Modal dialogs block the test thread, so inDialog acts on
 * them from a Windows Forms timer. That timer ticks inside the dialog's own message loop. Dispose
 * closes every open window and removes the test's registry key and folder.
 */
using Microsoft.Win32;
using Search_Me;
using Search_Me.Properties;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Each test drives the program through its windows and buttons, as the program opens them.
public class SearchMeTests : IDisposable
{
    /// <summary>
    /// A random name per instance keeps the trees of separate tests apart.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "searchme-" + Path.GetRandomFileName());
    /// <summary>
    /// The open-with tests seed program entries under this key and expect the dialog to list them.
    /// </summary>
    private const string extKey = "Software\\SearchMe\\extensions\\.smtest";

    public SearchMeTests()
    {
        // skip/deep checks that exclusion prunes nested folders, and f.smtest is the file handed
        // to open-with.
        foreach (string f in new[] { "a.txt", "b.log", "sub/c.txt", "skip/d.txt", "skip/deep/e.txt", "f.smtest" }) {
            Directory.CreateDirectory(Path.GetDirectoryName(file(f)));
            File.WriteAllText(file(f), "");
        }
        // Saving the empties lets later Reload calls compare against a known start.
        Settings.Default.sfolders = Settings.Default.efolders = Settings.Default.filewildcards = "";
        Settings.Default.Save();
    }

    public void Dispose()
    {
        // The list is copied first, because closing a form removes it from OpenForms during the
        // loop.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) {
            f.Close();
        }
        Registry.CurrentUser.DeleteSubKeyTree(extKey, false);
        Directory.Delete(dir, true);
    }

    private string file(string name) { return Path.Combine(dir, name.Replace('/', Path.DirectorySeparatorChar)); }

    /// <summary>
    /// The search is recursive, and indexing [0] throws if no control has that name.
    /// </summary>
    private static T find<T>(Control parent, string name) where T : Control { return (T)parent.Controls.Find(name, true)[0]; }

    private static void click(Control parent, string name) { find<Button>(parent, name).PerformClick(); }

    private static string[] items(ListView list, int column)
    {
        // Sorting removes any dependence on directory enumeration order.
        return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).OrderBy(s => s).ToArray();
    }

    private static object[] items(Control parent, string combo) { return find<ComboBox>(parent, combo).Items.Cast<object>().ToArray(); }

    private Form1 search(string folder, string wildcard, string exclude)
    {
        Form1 main = new Form1(folder);
        main.Show();
        find<ComboBox>(main, "filescmb").Text = wildcard;
        find<TextBox>(main, "excludetxt").Text = exclude;
        click(main, "searchB");
        return main;
    }

    // Runs act, from a timer, on the dialog that open() shows modally; act must close it. An
    // exception in act would end the process, so act only clicks and records.
    private static void inDialog(Action open, Action<Form> act)
    {
        int before = Application.OpenForms.Count;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) => {
            // A count above the starting one means the dialog has opened. It is then taken as the
            // last form in OpenForms.
            if (Application.OpenForms.Count > before) {
                timer.Stop();
                act(Application.OpenForms[Application.OpenForms.Count - 1]);
            }
        };
        timer.Start();
        open();
        // The timer is disposed only after the dialog has returned.
        timer.Dispose();
    }

    [Fact]
    public void SearchListsMatchingFilesSkipsTheExcludedFolderAndKeepsItsListsForTheNextStart()
    {
        // d.txt and deep/e.txt sit under the excluded folder, so only a.txt and sub/c.txt should
        // remain.
        Form1 main = search(dir, "*.txt", file("skip"));

        Assert.Equal(new[] { file("a.txt"), file("sub/c.txt") }, items(find<ListView>(main, "listView1"), 0));
        main.Close();
        // Reload reads the stored values back, which shows that Save ran.
        Settings.Default.Reload();
        Assert.Equal(file("skip"), Settings.Default.efolders);
        Form1 next = new Form1("");
        Assert.Equal(new object[] { dir }, items(next, "foldercmb"));
        Assert.Equal(new object[] { "*.txt" }, items(next, "filescmb"));
    }

    [Fact]
    public void SearchTakesAnEmptyWildcardAsAllAndAddsEachEntryOnce()
    {
        Settings.Default.sfolders = "other";
        // The trailing separator still matches once fullPath trims it, and the entry "gone"
        // matches nothing.
        Settings.Default.efolders = "gone|" + file("skip") + Path.DirectorySeparatorChar;

        search(dir, "", "");
        // Searching twice checks that addTo does not duplicate the folder or the "*" wildcard.
        Form1 main = search(dir, "", "");

        Assert.Equal(new[] { file("a.txt"), file("b.log"), file("f.smtest"), file("sub/c.txt") },
                     items(find<ListView>(main, "listView1"), 0));
        Assert.Equal("other|" + dir, Settings.Default.sfolders);
        Assert.Equal("*", Settings.Default.filewildcards);
        Assert.Equal(new object[] { "other", dir }, items(main, "foldercmb"));
    }

    [Fact]
    public void SearchInAMissingFolderShowsAnErrorAndSavesNothing()
    {
        Form1 main = new Form1(file("missing"));
        main.Show();
        string caption = null;

        inDialog(() => click(main, "searchB"), box => { caption = box.Text; box.Close(); });

        Assert.Equal("Error at searching", caption);
        // The missing folder returns before any setting is written.
        Assert.Equal("", Settings.Default.sfolders);
        Assert.Empty(find<ListView>(main, "listView1").Items);
    }

    [Fact]
    public void OptionsOpensOnGeneralAndItsButtonsSwitchThePage()
    {
        Form1 main = new Form1("");
        main.Show();
        Type[] pages = new Type[3];

        inDialog(() => click(main, "optionsB"), o => {
            Panel panel = find<Panel>(o, "panel1");
            pages[0] = panel.Controls[0].GetType();
            click(o, "contextmenuB");
            pages[1] = panel.Controls[0].GetType();
            click(o, "generalB");
            pages[2] = panel.Controls[0].GetType();
            o.Close();
        });

        // The dialog opens on generalo, and the two buttons swap the panel's first control.
        Assert.Equal(new[] { typeof(generalo), typeof(contextmenu), typeof(generalo) }, pages);
    }

    [Fact]
    public void GeneralClearsEachSavedListAndTheMainWindowsLists()
    {
        Settings.Default.sfolders = "x|y";
        Settings.Default.filewildcards = "*.a";
        Settings.Default.efolders = file("skip");
        Form1 main = new Form1("");
        main.Show();
        bool[] done = new bool[3];

        inDialog(() => click(main, "optionsB"), o => {
            click(o, "sFolderB");
            click(o, "clearexcludedB");
            click(o, "filesB");
            done = new[] { "sFolderl", "excludedl", "filesl" }.Select(l => find<Label>(o, l).Visible).ToArray();
            o.Close();
        });

        Assert.Equal(new[] { true, true, true }, done);
        Settings.Default.Reload();
        Assert.Equal(new[] { "", "", "" }, new[] { Settings.Default.sfolders, Settings.Default.filewildcards, Settings.Default.efolders });
        Assert.Empty(items(main, "foldercmb"));
        Assert.Empty(items(main, "filescmb"));
        // With the exclusions cleared, the file under skip is found again.
        Assert.Contains(file("skip/d.txt"), items(find<ListView>(search(dir, "d.txt", ""), "listView1"), 0));
    }

    [Fact]
    public void OpenWithListsAddsDeletesRefreshesAndOpensTheFileWithTheSelectedProgram()
    {
        string output = file("opened");
        string program = file("prog.sh");
        // The script writes its first argument to output, so the file proves which path the
        // program received.
        File.WriteAllText(program, "#!/bin/sh\necho \"$1\" > '" + output + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x '" + program + "'").WaitForExit();
        string id = "HKEY_CURRENT_USER\\" + extKey;
        // The value name "old.sh" appears in column 0 and its data "/old.sh" in column 1.
        Registry.SetValue(id, "old.sh", "/old.sh");
        Form1 main = search(dir, "*.smtest", "");
        find<ListView>(main, "listView1").Items[0].Selected = true;
        string[][] seen = new string[4][];

        inDialog(() => click(main, "openwithB"), w => {
            ListView list = find<ListView>(w, "listView1");
            seen[0] = items(list, 0);
            inDialog(() => click(w, "addB"), d => {
                // Matching the exact ComboBox type skips derived combo controls in the file
                // dialog.
                d.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = program;
                d.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            });
            seen[1] = items(list, 1);
            list.Items.Cast<ListViewItem>().First(i => i.Text == "old.sh").Selected = true;
            click(w, "deleteB");
            seen[2] = items(list, 0);
            Registry.SetValue(id, "new.sh", "/new.sh");
            click(w, "refreshB");
            seen[3] = items(list, 0);
            list.Items.Cast<ListViewItem>().First(i => i.Text == "prog.sh").Selected = true;
            click(w, "okB");
        });
        inDialog(() => click(main, "openwithB"), w => click(w, "cancelB"));

        Assert.Equal(new[] { "old.sh" }, seen[0]);
        Assert.Equal(new[] { "/old.sh", program }, seen[1]);
        Assert.Equal(new[] { "prog.sh" }, seen[2]);
        Assert.Equal(new[] { "new.sh", "prog.sh" }, seen[3]);
        // The program runs asynchronously, so this waits up to 100 × 100 ms for output, then 200
        // ms more for the write to finish.
        for (int i = 0; i < 100 && !File.Exists(output); i++) {
            Thread.Sleep(100);
        }
        Thread.Sleep(200);
        Assert.Equal(file("f.smtest"), File.ReadAllText(output).Trim());
    }

    [Fact]
    public void ContextMenuAddsAnEntryThatStartsTheProgramOnAFolderAndRemovesIt()
    {
        // This repeats contextmenu.shellKey, which is private.
        const string key = "Software\\Classes\\Directory\\shell\\SearchMe";
        options o = new options();
        o.Show();
        click(o, "contextmenuB");

        click(o, "addB");
        string command = (string)Registry.GetValue("HKEY_CURRENT_USER\\" + key + "\\command", "", null);
        Assert.Equal("Search Me", Registry.GetValue("HKEY_CURRENT_USER\\" + key, "", null));
        Assert.Equal("\"" + Application.ExecutablePath + "\" \"%1\"", command);

        string shown = null;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) => {
            Form main = Application.OpenForms["Form1"];
            if (main != null) {
                timer.Stop();
                shown = find<ComboBox>(main, "foldercmb").Text;
                main.Close();
            }
        };
        timer.Start();
        // Splitting "\"exe\" \"%1\"" on quotes gives {"", exe, " ", "%1", ""}. Item 3 is "%1",
        // which becomes dir, so the entry point receives the folder just as the shell would pass
        // it.
        typeof(Form1).Assembly.EntryPoint.Invoke(null, new object[] { new[] { command.Split('"')[3].Replace("%1", dir) } });
        Assert.Equal(dir, shown);

        click(o, "removeB");
        // OpenSubKey returns null once the key has been deleted.
        Assert.Null(Registry.CurrentUser.OpenSubKey(key));
        Assert.True(find<Label>(o, "removel").Visible);
    }
}
