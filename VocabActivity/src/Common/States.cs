/*
 * Property-bag keys for the test info and the test results, both under one shared prefix.
 */
namespace VocabActivity.Common
{
    public class States
    {
        public static string root = "Vocab/";
		public static string TestInfo = root + "info";
		public static string TestResult = root + "result";

    }
}
