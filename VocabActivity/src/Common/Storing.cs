/*
 * Saves and loads a vocabulary test as plain text. Lines starting with @ hold settings (id, title,
 * time in seconds, random count) plus a block of instructions. Every other line is a word followed
 * by '=' or a tab and then comma-separated answers. Load reads a file into a string, and
 * LoadFromTabString parses that string into a TestInfo. LoadFromString also gives the test a fresh
 * id from CreatorForm.id. The default folder is held statically and shared by all callers.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace VocabActivity.Common
{
    public class Storing
    {
        static string defaultPath;

		public static void SetDefaultFolder(string folder)
        {
			defaultPath = folder;
		}

		public static string GetStoreFolder()
        {
			// Falls back to the Personal folder when no folder was set, the setting is empty, or
			// the folder no longer exists.
			if (defaultPath != null && defaultPath != "" && Directory.Exists(defaultPath))
				return defaultPath;
			else
				return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}

        public static void Save(string file, TestInfo info)
        {
            FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine("@title=" + info.Name);
            // TimeSpan.MinValue means no time is set, so the @time line is left out; the loader
            // then also leaves Time at MinValue.
            if (info.Time != TimeSpan.MinValue)
                sw.WriteLine("@time=" + info.Time.TotalSeconds.ToString());
            sw.WriteLine("@random=" + info.Random.ToString());
            sw.WriteLine("@instructions begin");
            // The instructions are written unchanged and followed by CRLF, so the end marker
            // always starts its own line.
            sw.Write(info.Instructions + "\r\n");
            sw.WriteLine("@instructions end");

            foreach(TestEntry entry in info.Words)
            {
                // Writes lines such as "chair=Polster,Sessel". The id, Answer and TeacherMarked
                // fields are not saved.
                sw.Write(entry.Vocab + "=");
                for(int i=0; i < entry.Answers.Length; i++)
                {
                    sw.Write(entry.Answers[i]);
                    if(i != entry.Answers.Length-1)
                        sw.Write(",");
                }
                sw.Write("\r\n");
            }
            
            sw.Flush();
            fs.Flush();
            sw.Close();
            fs.Close();
            fs.Dispose();          
        }

        public static TestInfo LoadFromTabString(string str)
        {
            // Starts with MinValue time and a null name and null instructions, so settings missing
            // from the text stay recognisable. The id stays -1 unless an @id line appears.
            TestInfo info = new TestInfo(-1);
            info.Name = null;
            info.Instructions = null;
            info.Time = TimeSpan.MinValue;

            StringReader sr = new StringReader(str);

            string srlines;
            int i = 1;
            while ((srlines = sr.ReadLine()) != null)
            {
                // Only lines whose first character is @ are settings. A line such as "@title=a=b"
                // splits into three tokens and is ignored.
                if (srlines.IndexOf("@") == 0)
                {
                    string[] token = srlines.Split(new char[] { '=' });
                    for (int j = 0; j < token.Length; j++)
                        token[j] = token[j].Trim();

                    if (token.Length == 2)
                    {
                        // Setting names are matched case-insensitively, and unknown names are
                        // skipped. A non-numeric value for id, time or random makes
                        // Convert.ToInt32 throw FormatException.
                        if (token[0].ToLowerInvariant().Equals("@id"))
                            info.Id = Convert.ToInt32(token[1]);
                        if (token[0].ToLowerInvariant().Equals("@title"))
                            info.Name = token[1];
                        // Time is given in whole seconds. For example, "@time=90" becomes 1 minute
                        // 30 seconds.
                        if (token[0].ToLowerInvariant().Equals("@time"))
                            info.Time = new TimeSpan(0, 0, Convert.ToInt32(token[1]));
                        if (token[0].ToLowerInvariant().Equals("@random"))
                            info.Random = Convert.ToInt32(token[1]);
                    }
                    else if (srlines.ToLowerInvariant().Equals("@instructions begin"))
                    {
                        // Collects each following line unchanged, ending it with CRLF, until the
                        // end marker (compared case-insensitively) or the end of the input.
                        string instructions = "";
                        while ((srlines = sr.ReadLine()) != null)
                        {
                            if (srlines.ToLowerInvariant().Equals("@instructions end"))
                                break;
                            instructions += srlines + "\r\n";
                        }
                        info.Instructions = instructions;
                    }
                }
                else
                {
                    // Word lines split on both tab and '='. So "chair\tPolster, Sessel" and
                    // "chair=Polster, Sessel" both give the word "chair" with the answers
                    // "Polster" and "Sessel". Any tokens after the second are ignored.
                    string[] token = srlines.Split(new char[] { '\t', '=' });
                    for (int j = 0; j < token.Length; j++)
                        token[j] = token[j].Trim();

                    TestEntry entry = new TestEntry();
                    // An empty line yields one empty token, so it becomes an entry with an empty
                    // word and no answers.
                    if (token.Length == 1)
                    {
                        entry.Vocab = token[0];
                        entry.Answers = new string[0];
                    }
                    if (token.Length >= 2)
                    {
                        entry.Vocab = token[0];
                        entry.Answers = token[1].Split(new char[] { ',' });

                        for (int j = 0; j < entry.Answers.Length; j++)
                            entry.Answers[j] = entry.Answers[j].Trim();
                    }
                    // Entries are numbered from 1 in file order, counting only word lines.
                    entry.id = i++; //compatiblity because of the serialization error
                    info.Words.Add(entry);
                }
            }
            return info;
        }

        public static TestInfo LoadFromString(string str)
        {
            TestInfo info = LoadFromTabString(str);
            // Each loaded test takes the next value of the static CreatorForm.id counter,
            // replacing any @id read from the text.
            info.Id = CreatorForm.id++;
            return info;
        }

        public static TestInfo Load(string file)
        {
            
            FileStream fs = new FileStream(file, FileMode.Open);
            StreamReader sr = new StreamReader(fs);
            
            string str = "";
            string srlines;

            // Lines are rejoined with "\n". The parser splits again with ReadLine, so files with
            // CRLF line endings parse the same way.
            while ((srlines = sr.ReadLine()) != null)
            {
                str += srlines + "\n";
            }

            sr.Close();
            fs.Dispose();
            return LoadFromString(str);
        }
    }
}
