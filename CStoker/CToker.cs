/*
 * CToker
 * This tokenizer splits the text file using the predefined delimiters - spaces, tabs, new line, form feed.
 * 
 * Public Interface:
 * - open(string fileName) - opens the given file for reading
 * - close() - closes the file
 * - getTok() - returns the first token from file, shifts the stream to the next position
 * - peekNextTok() - returns the next token
 * - pushBack(string tok) - inserts the "tok" at beginning of token buffer
 * - test() - tests the tokenizer
 * 
 */

using System;
using System.Collections;
using System.IO;
using TestHarness;

namespace CStoker
{
    ///////////////////////////////////////////////////////////////////
    // CToker class
    class CToker : Test
    {
        private StreamReader ts = null;
        private ArrayList tokBuffer = null;

        // create a token buffer
        public CToker()
        {
            tokBuffer = new ArrayList();
        }

        // open for read
        public bool open(string fileName)
        {
            try
            {
                ts = new StreamReader(fileName);
            }
            catch (Exception)
            {
                // Any failure to open, such as a missing file, is reported only as false; ts stays
                // null, so close() must not be called then.
                return false;
            }
            return true;
        }

        // close 
        public void close()
        {
            ts.Close();
        }


        // get a line from file and return the string
        private bool getLine(out string tok)
        {
            try
            {
                // ReadLine returns null at end of stream, which is reported as false.
                tok = ts.ReadLine();
                return tok != null;
            }
            catch (Exception ex)
            {
                // On a read error the message is placed in tok but false is returned, so
                // fillBuffer treats it as end of input.
                tok = ex.Message;
                return false;
            }
        }

        // punctuation or symbol that ends a word; '_' is punctuation to .NET but part of an identifier
        private static bool isPunctuation(char c)
        {
            return (char.IsPunctuation(c) && c != '_') || char.IsSymbol(c);
        }

        // eats all the ascii characters till a punctuation is found. Eg - good<>, here 'good' will be returned 
        // and tok will contain '<>'
        private string eatAscii(ref string tok)
        {
            string word = tok;
            for (int i = 0; i < tok.Length; i++)
                if (isPunctuation(tok[i]))
                {
                    // Only runs with i > 0 in practice, because fillBuffer takes the punctuation
                    // branch when the first character is punctuation; "good<>" returns "good" and
                    // leaves "<>".
                    word = tok.Remove(i, tok.Length - i);
                    tok = tok.Remove(0, i);
                    return word;
                }
            // word has no punctuations or symbols, tok is empty
            tok = "";
            return word;
        }

        // detect any punctuation or symbol and return it
        // eat - () means eat the chracter (only first token) and remove it from tok. Eg - <>, here '<'
        // will be returned and tok will contain '>'
        private string eatPunctuationChar(ref string tok)
        {
            // Requires a non-empty tok; Remove(1, 0) on a single character returns it unchanged.
            string punct = tok.Remove(1, tok.Length - 1);
            tok = tok.Remove(0, 1);
            return punct;
        }

        // fill token buffer
        private bool fillBuffer()
        {
            string tok = "";
            string nextLine = "";
            // read line from input file
            if (!getLine(out nextLine))
                return false;
            // check if a line is a comment (// or /*)
            // if it is a comment then add a comment to token buffer, fill rest of line to nextLine
            String restOfLine = fillComment(nextLine);
            // split the line into tokens, if a token contains punctuation or symbol store it separately
            string[] splitTokens = restOfLine.Split(new[] { ' ', '\t', '\f', '\r' });
            foreach (var splitToken in splitTokens)
            {
                tok = splitToken;
                // Each pass removes at least one character from tok, so the loop ends; "a<=b"
                // gives "a", "<", "=", "b".
                while (tok.Length > 0)
                {
                    if (isPunctuation(tok[0]))
                    {
                        // Punctuation and symbols are emitted one character per token, so "<>"
                        // becomes "<" then ">".
                        this.tokBuffer.Add(eatPunctuationChar(ref tok));
                        continue;
                    }
                    else
                    {
                        this.tokBuffer.Add(eatAscii(ref tok));
                        continue;
                    } // end of if statement

                } // end of while (token is not empty)
            } // end of foreach
            // The line-end marker lets callers see line boundaries; the self-test filters it out
            // before printing.
            tokBuffer.Add("\n");
            return true;
        }

        // check for comments
        // keep filling till comment ending found, return rest of the file
        private string seekComment(bool findComment)
        {
            string tok = "";
            while (findComment)
            {
                if (getLine(out tok))
                {
                    String trimmedLine = tok.Trim();
                    var lastCharPosition = trimmedLine.IndexOf("*/");
                    if (lastCharPosition >= 0)
                    {
                        // Lines of a block comment are stored trimmed, so their indentation is
                        // lost.
                        tokBuffer.Add(trimmedLine.Substring(0, lastCharPosition + 2));
                        if (lastCharPosition + 2 < trimmedLine.Length)
                        {
                            tok = trimmedLine.Substring(lastCharPosition + 2, trimmedLine.Length - lastCharPosition - 2);
                            findComment = false;
                        }
                        else
                        {
                            findComment = false;
                            tok = "";
                        }
                    }
                    else if (trimmedLine != "")
                        // a blank line adds no token, since "" marks the end of input
                        tokBuffer.Add(trimmedLine);
                } // end of if (found endline of comment)
                else
                {
                    // end of file reached before the comment ending
                    tok = "";
                    findComment = false;
                }
            } // end of while (loop for filling comment lines)
            return tok;
        }

        // fill the comment. For X++ comment ending - Eg - //comm1 comm2
        // return the rest of the string
        private String fillComment(String theLine)
        {
            var checkString = theLine.Trim();
            var restOfLine = "";
            var findComment = false;
            // The comment test uses the trimmed line, so indented comments are found, but a
            // comment that starts after code on the same line is split as ordinary tokens.
            if (checkString.Length > 1 && checkString.Substring(0, 2) == "//")
            {
                // A whole // line becomes one token, including its trimmed text.
                tokBuffer.Add(checkString);
                return "";
            }
            // check for x++ comment, which ends with */
            if (checkString.Length > 1 && checkString.Substring(0, 2) == "/*")
            {
                var lastCharPosition = checkString.IndexOf("*/");
                // "add the rest of the line to buffer and ignore it"
                if (lastCharPosition > 0)
                {
                    tokBuffer.Add(checkString.Substring(0, lastCharPosition + 2));
                    if (lastCharPosition + 2 < checkString.Length)
                        restOfLine = checkString.Substring(lastCharPosition + 2, checkString.Length - lastCharPosition - 2);
                }
                else
                {
                    // not found ending of comment, so take it whole and readnext line to check for end
                    tokBuffer.Add(checkString);
                    findComment = true;
                    // keep filling till comment ending found, return rest of the file
                    restOfLine = seekComment(findComment);
                }
            }
            else
                restOfLine = theLine;
            return restOfLine;
        }

        // get the next token in the buffer, shifts the stream by one position
        public string getTok()
        {
            // An empty string is the end-of-input signal, so callers cannot tell end of file from
            // a pushed-back empty token; nothing is removed at end of file.
            string tok = peekNextTok();
            if (tok != "")
                tokBuffer.RemoveAt(0);
            return tok;
        }

        // get the next token from the buffer, token stays in the buffer
        // if buffer is empty fill it first
        public string peekNextTok()
        {
            // if buffer is empty fill it
            if (tokBuffer.Count == 0)
                if (!fillBuffer())
                    return "";

            // return token (string)
            return (string)tokBuffer[0];
        }

        // push the "previous" token back in the token buffer
        public void pushBack(string tok)
        {
            // Pushing back several tokens returns them in reverse order of pushing, since each
            // goes to the front.
            this.tokBuffer.Insert(0, tok);
        }

        // test function. tests the tokenizer
        public override bool test()
        {
            fileLogger = new FileLogger("TokerTestOutput");
            consoleLogger = new ConsoleLogger();

            // display on console
            consoleLogger.write("\n  Testing CToker - Tokenizer ");
            consoleLogger.write("\n ============================\n");
            // created an object for testing this class
            CToker toker = new CToker();
            // open the file
            string fileName = "Toker.cs";
            // Open for read
            if (!toker.open(fileName))
            {
                string tok = "Can't open file " + fileName;
                consoleLogger.write(tok);
                consoleLogger.write(new string('-', tok.Length));
                return false;
            }
            string msg = "Processing file " + fileName;
            consoleLogger.write(msg);
            consoleLogger.write(new string('-', msg.Length));
            var token = "";

            // display all the tokens in the file 
            while ((token = toker.getTok()) != "")
                if (token != "\n")
                {
                    // display on console
                    consoleLogger.write(token);
                    // also write to file
                    fileLogger.write(token + "\n");
                }
            // close the file
            toker.close();
            return true;
        }
    }
}
