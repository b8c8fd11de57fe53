/*
 * These xUnit tests drive the harness through its window and through the individual ITest classes
 * and loggers, checking results, console output and the files each writes. Run is the shared
 * helper: it redirects Console.Out into a StringWriter and switches the current directory, so the
 * code under test resolves relative data and log files against that folder, and it restores both
 * afterwards. RunAllFromWindow builds a MainForm, checks every discovered test, clicks Run and
 * returns the sorted result lines. The shipped data in the output folder makes all three tests
 * pass, while a fresh empty folder makes each fail in its own way.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CStoker;
using TestHarness;
using Xunit;

// The tests share the working folder, its log files and the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TestHarness.Tests
{
  public class HarnessTests
  {
    /// <summary>
    /// Folder holding the test assembly and the shipped data files such as Toker.cs and
    /// testdata1.xml.
    /// </summary>
    private static readonly string outputDir = AppDomain.CurrentDomain.BaseDirectory;

    public HarnessTests()
    {
      // xUnit makes a new instance for each test, so every test starts in the output folder.
      Directory.SetCurrentDirectory(outputDir);
    }

    private static string NewFolder()
    {
      // A GUID name gives each call its own empty folder.
      return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    }

    // runs action in dir (a new empty folder when null) and returns what it printed
    private static string Run(Action action, string dir = null)
    {
      dir = dir ?? NewFolder();
      TextWriter console = Console.Out;
      StringWriter captured = new StringWriter();
      Console.SetOut(captured);
      // The current directory decides which testdata1.xml, Toker.cs and log files the code under
      // test sees.
      Directory.SetCurrentDirectory(dir);
      // The finally restores the console and directory even when the action or an assertion inside
      // it throws.
      try { action(); }
      finally { Console.SetOut(console); Directory.SetCurrentDirectory(outputDir); }
      return captured.ToString();
    }

    private static string[] RunAllFromWindow(string dir)
    {
      string[] results = null;
      Run(() =>
      {
        using (MainForm form = new MainForm())
        {
          form.Show();
          CheckedListBox tests = form.Controls.OfType<CheckedListBox>().Single();
          // Discovery must find exactly these three classes; sorting removes any dependence on
          // reflection order.
          Assert.Equal(new[] { "CStoker.CToker", "TestHarness.Test", "TestHarness.UserClass" },
            tests.Items.Cast<Type>().Select(t => t.FullName).OrderBy(n => n));
          for (int i = 0; i < tests.Items.Count; i++)
            tests.SetItemChecked(i, true);
          form.Controls.OfType<Button>().Single().PerformClick();
          // The filter is needed because CheckedListBox derives from ListBox, so Single would
          // otherwise see two matches.
          results = form.Controls.OfType<ListBox>().Single(l => !(l is CheckedListBox)).Items.Cast<string>().OrderBy(r => r).ToArray();
        }
      }, dir);
      return results;
    }

    [Fact]
    public void WindowRunsTheThreeTestsAndShowsThemPassed()
    {
      string[] expected = { "CStoker.CToker: passed", "TestHarness.Test: passed", "TestHarness.UserClass: passed" };
      Assert.Equal(expected, RunAllFromWindow(outputDir));
      // a second run opens the same log files again
      Assert.Equal(expected, RunAllFromWindow(outputDir));
    }

    [Fact]
    public void WindowShowsAThrowingTestAsFailedWithItsMessage()
    {
      string[] results = RunAllFromWindow(null);
      // With no data files, CToker and UserClass return false, while Test throws and its message
      // names the missing file.
      Assert.Equal("CStoker.CToker: failed", results[0]);
      Assert.StartsWith("TestHarness.Test: failed: ", results[1]);
      Assert.Contains("testdata1.xml", results[1]);
      Assert.Equal("TestHarness.UserClass: failed", results[2]);
    }

    [Fact]
    public void HarnessTestPassesOnShippedDataAndFailsOnOtherValues()
    {
      bool passed = false;
      string printed = Run(() => passed = new Test().test(), outputDir);
      Assert.True(passed);
      Assert.Contains("Input data is 1, 2, 3", printed);
      // testOutput is read after Run has moved back to the output folder, where the test wrote it.
      Assert.Equal("this is Test Harness's test function!", File.ReadAllText("testOutput"));

      string dir = NewFolder();
      // Changing the third value from 3 to 4 is enough to make the check fail.
      File.WriteAllText(Path.Combine(dir, "testdata1.xml"), "<data><x>1</x><x>2</x><x>4</x></data>");
      Run(() => passed = new Test().test(), dir);
      Assert.False(passed);
    }

    [Fact]
    public void UserClassTestPassesAndLogsItsVectors()
    {
      bool passed = false;
      string printed = Run(() => passed = new UserClass().test(), outputDir);
      Assert.True(passed);
      // The three vector lines print with no separator, between two line breaks.
      Assert.Contains(Environment.NewLine + "UserClass test1UserClass test2UserClass test3" + Environment.NewLine, printed);
      Assert.Equal("this is user code test function!!!!!first test vector\nsecond test vector\nthird test vector\n",
        File.ReadAllText("testOutput2"));
    }

    [Fact]
    public void MemoryLoggerShowsExactlyWhatWasWritten()
    {
      MemoryLogger logger = new MemoryLogger();
      string printed = Run(() => { logger.write("one"); logger.write("two"); logger.showAll(); });
      // showAll prints the stored text joined together, followed by one line break.
      Assert.Equal("onetwo" + Environment.NewLine, printed);
    }

    [Fact]
    public void FileLoggerWritesAtOnceAndStartsTheFileAfresh()
    {
      string path = Path.GetTempFileName();
      FileLogger first = new FileLogger(path);
      first.write("a longer first text");
      Assert.Equal("a longer first text", File.ReadAllText(path));
      FileLogger second = new FileLogger(path);
      second.write("short");
      // The second logger truncates the file, so no tail of the longer first text remains.
      Assert.Equal("short", File.ReadAllText(path));
      // Keeps the first logger reachable until after the second has written to the same path.
      GC.KeepAlive(first);
    }

    [Fact]
    public void TokerSelfTestPassesOnShippedFileAndFailsWithoutIt()
    {
      bool passed = false;
      string printed = Run(() => passed = new CToker().test(), outputDir);
      Assert.True(passed);
      Assert.Contains("Processing file Toker.cs", printed);
      Assert.Contains("\nover several lines\n", printed.Replace(Environment.NewLine, "\n"));
      Assert.EndsWith("\n:\nb\n;\n}\n}\n", File.ReadAllText("TokerTestOutput"));

      printed = Run(() => passed = new CToker().test());
      Assert.False(passed);
      Assert.Contains("Can't open file Toker.cs", printed);
    }

    [Fact]
    public void TokerSplitsCommentsAndOperatorsToTheEndOfTheFile()
    {
      string path = Path.GetTempFileName();
      File.WriteAllText(path, "// a comment line\n/* block\n\n end */ int x = a<=b;\n  _y++;\n");
      CToker toker = new CToker();
      Assert.True(toker.open(path));
      Assert.Equal("// a comment line", toker.peekNextTok());
      Assert.Equal("// a comment line", toker.getTok());
      string tok;
      Assert.Equal("\n", tok = toker.getTok());
      // The pushed-back newline is returned again as the first token in the loop.
      toker.pushBack(tok);
      var tokens = new System.Collections.Generic.List<string>();
      while ((tok = toker.getTok()) != "")
        tokens.Add(tok);
      toker.close();
      // Blank lines inside the block comment are dropped and leading spaces trimmed; "<=" and "++"
      // come out as single characters, and end of input yields "".
      Assert.Equal(new[] { "\n", "/* block", "end */", "int", "x", "=", "a", "<", "=", "b", ";", "\n", "_y", "+", "+", ";", "\n" }, tokens);
      Assert.False(new CToker().open(path + ".missing"));
    }
  }
}
