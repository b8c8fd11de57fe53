// Toker.cs: sample input for the CToker self-test
/* A block comment

   over several lines
*/
class Sample
{
    int max(int a, int b) { return a>=b ? a : b; }
}
