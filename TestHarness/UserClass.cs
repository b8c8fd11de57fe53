/*
 * Runs a scripted test: it builds file, console and memory loggers plus a test-vector generator,
 * writes fixed messages to each logger, then writes every generated vector to the file logger,
 * returning false if anything throws.
 */
using System;

namespace TestHarness
{
    public class UserClass : Test
    {
        public UserClass() 
        {
            title= "UserClass";
        }

        public override bool test() 
        {
            try {

                fileLogger = new FileLogger("testOutput2");
                consoleLogger = new ConsoleLogger();
                memLogger = new MemoryLogger();

                dataGenerator = new TestVectorGenerator("UserClassTestData.xml");

                fileLogger.write("this is user code test function!!!!!");
                consoleLogger.write("this is user code test function!!!!!");
                consoleLogger.write("this is user code test function 2!!!!!");

                memLogger.write("UserClass test1");
                memLogger.write("UserClass test2");
                memLogger.write("UserClass test3");
                memLogger.showAll();


                // Each vector is written on its own line, and the loop stops once HasNext reports
                // none remain.
                while (dataGenerator.HasNext()) 
                    fileLogger.write(dataGenerator.GenerateNext() + "\n");

             } catch (Exception e) {
                // Any exception is reported by its message alone before the test returns false.
                consoleLogger.write(e.Message);
                return false;
                }
            return true;
        }
    }
}
