using System;
using System.IO;
using System.Xml;
using System.Text;
namespace TestHarness {
  /////////////////////////////////////////////////////
  ///////////////// Implementations ///////////////////
  /////////////////////////////////////////////////////
  public class FileLogger : Logger {
    private FileStream fs = null;
    /*
     * Constructor
     */
    public FileLogger( string outfile ) {
      try {
        // Create starts the file afresh; sharing lets a new logger open a path that an earlier,
        // not yet collected logger still holds.
        fs = File.Open(outfile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
      } catch( Exception ex ) {
        // On failure fs stays null, so the first write throws a NullReferenceException instead of
        // the constructor failing.
        Console.WriteLine(ex.Message);
      }
    }
    /*
     * Destructor
     */
    ~FileLogger() {
      if( fs != null ) {
        fs.Close();
      }
    }
    public virtual void showAll() {
      // since we wrte files ,so do nothing here
    }
    public virtual void write( String str ) {
      // ASCII encoding turns every character above 127 into '?', and no newline is added, so
      // messages run together.
      byte[] messageBytes = Encoding.ASCII.GetBytes(str);
      fs.Write(messageBytes, 0, messageBytes.Length);
      fs.Flush();
    }
  }
  public class ConsoleLogger : Logger {
    public ConsoleLogger() {
    }
    public virtual void showAll() {
      // do nothing here, since we just write message on
      // console one by one, we only need one write method
    }
    public virtual void write( String str ) {
      Console.WriteLine(str);
    }
  }
  /*
   * this is a temporary place for storing memory logger
   */
  public class MemoryLogger : Logger {
    private Byte[] buffers;
    private MemoryStream memory = null;
    public MemoryLogger() {
      memory = new MemoryStream();
    }
		public virtual void showAll() {
		  // ToArray holds only the bytes written, not the stream's unused capacity.
		  buffers = memory.ToArray();
		  String str = Encoding.ASCII.GetString(buffers);
		  Console.WriteLine(str.Trim());
		}
		public virtual void write( String str ) {
		  Byte[] messageBytes = Encoding.ASCII.GetBytes(str);
		  memory.Write(messageBytes, 0, messageBytes.Length);
		}
  }
  public class TestVectorGenerator : ITestVectorGenerator {
    private string xmlfile = null;
  	private XmlDocument doc = null;
  	private XmlNode root = null;
  	private XmlNodeList nodeList = null;
  	private int index = 0;
    
    /*
     * Constructor, which needs an xml file name. We don't need
     * know what the file name is. It can refer to mulitity xml file
     * such as testdata.xml which stroes test data.
     */
    public TestVectorGenerator( String filename ) {
      xmlfile = filename;
      doc = new XmlDocument();
      // With no resolver, external DTDs and entities are not fetched while loading.
      doc.XmlResolver = null;
      doc.Load( xmlfile );
      root = doc.DocumentElement;
      // ChildNodes includes text and comment nodes as well as elements, so each one counts as an
      // input.
      nodeList = root.ChildNodes;
    }
    public virtual Object GenerateNext() {
      // Past the last node this returns null, which the caller's int.Parse rejects with an
      // ArgumentNullException.
      if( xmlfile != null && index < nodeList.Count ){
        Object obj = nodeList[index].InnerText;
        index ++;
        return obj;
      } else {
        return null;
      }
    }
    public bool HasNext() {
      return index < nodeList.Count;
    }
  }
  public class Test : ITest {
    protected Logger fileLogger = null;
    protected Logger consoleLogger = null;
    protected Logger memLogger = null;
    protected TestVectorGenerator dataGenerator = null;
    protected string title = null;
    /*
     * Constructor
     */
    public Test() {
    }
    public virtual bool test() {
      fileLogger = new FileLogger( "testOutput" );
      consoleLogger = new ConsoleLogger();
      memLogger = new MemoryLogger();
      dataGenerator = new TestVectorGenerator( "testdata1.xml" );
      consoleLogger.write( "this is Test Harness's test function!" );
      fileLogger.write( "this is Test Harness's test function!" );
      memLogger.write( "this is Test Harness's test function!" );
      int x, y, z;
      Object a1 = dataGenerator.GenerateNext();
      Object a2 = dataGenerator.GenerateNext();
      Object a3 = dataGenerator.GenerateNext();
      // Each parse throws if the file has fewer than three child nodes or a value is not an
      // integer, so test() then throws instead of returning false.
      x = int.Parse((string)a1);
      y = int.Parse((string)a2);
      z = int.Parse((string)a3);
      consoleLogger.write("Input data is " + a1 + ", " + a2 + ", " + a3);
      if( (x == 1) && (y == 2) && (z == 3) ){
        return true;
      } else {
        return false;
      }
    }
  }
  ////////////////////////////////////////////////////////
  /////////////// Interface definitions //////////////////
  ////////////////////////////////////////////////////////
  public interface ITest {
    bool test();
  }
  // Test Vector Generator
  public interface ITestVectorGenerator {
    Object GenerateNext();
  }
  // Logger: writes strings to its output, one string at a time.
  public interface Logger {
    void showAll();
    void write( String str );
  }
}
