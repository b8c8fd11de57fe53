///////////////////////////////////////////////////////////////////////
// MainForm.cs
// The harness window: lists the program's ITest classes, runs the
// checked ones and shows each one's result
///////////////////////////////////////////////////////////////////////

using System;
using System.Windows.Forms;

namespace TestHarness
{
  public class MainForm : Form
  {
    private CheckedListBox testList = new CheckedListBox();
    private Button runButton = new Button();
    private ListBox resultList = new ListBox();

    public MainForm()
    {
      Text = "Test Harness";
      ClientSize = new System.Drawing.Size(500, 300);
      testList.Dock = DockStyle.Top;
      testList.CheckOnClick = true;
      runButton.Dock = DockStyle.Top;
      runButton.Text = "Run";
      runButton.Click += new EventHandler(runButton_Click);
      resultList.Dock = DockStyle.Fill;
      Controls.Add(resultList);
      Controls.Add(runButton);
      Controls.Add(testList);

      foreach (Type type in typeof(MainForm).Assembly.GetTypes())
        if (typeof(ITest).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
          testList.Items.Add(type);
    }

    // runs each checked test; one that throws is shown as failed with its message
    private void runButton_Click(object sender, EventArgs e)
    {
      resultList.Items.Clear();
      foreach (Type type in testList.CheckedItems)
      {
        string result;
        try
        {
          ITest test = (ITest)Activator.CreateInstance(type);
          result = test.test() ? "passed" : "failed";
        }
        catch (Exception ex)
        {
          result = "failed: " + ex.Message;
        }
        resultList.Items.Add(type.FullName + ": " + result);
      }
    }
  }
}
