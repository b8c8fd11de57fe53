///////////////////////////////////////////////////////////////////////
// Testing.cs
// A container around TestHarnessGUI(MainForm)
///////////////////////////////////////////////////////////////////////

using System;
using System.Windows.Forms;

namespace TestHarness
{
  class Testing
  {
    /// <summary>
    /// Windows Forms needs the UI thread in a single-threaded COM apartment, or features such as
    /// the clipboard and drag and drop can fail.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      try
      {
        // This blocks, running the message loop until the form closes.
        Application.Run(new MainForm());
      }
      catch (Exception ex)
      {
        // Only the message goes out, with no stack trace.
        Console.Write(ex.Message);
      }
    }
  }
}
