/*
 * Stand-in for the test instrument's own software, which writes the job files (*.tal) that the viewer
 * reads. Placeholder: to be filled.
 */
namespace SampleJob
{
    public static class SampleJobWriter
    {
        public static void Main(string[] args) { }
    }
}
