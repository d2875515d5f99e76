/*
 * Parses a lesson XML string into a title and a list of ExerciseInfo records. The constructor runs
 * FromXml once with a forward-only XmlReader. A bad number in one field only leaves that field at
 * its default, while a missing element ends parsing early and keeps whatever was collected so far.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

namespace ContentWindow2
{
    /// <summary>
    /// Names for the integers stored in ExerciseInfo.Status; the parser never converts to this
    /// type.
    /// </summary>
    public enum ExerciseStatus
    {
        NotStarted = 0,
        Started = 1,
        Compeleted = 2
    }

    public class LessonInfo
    {
        List<ExerciseInfo> exercises = new List<ExerciseInfo>();
        private string title;

        public string Title
        {
            get { return title; }
        }

        public ExerciseInfo[] Exercises
        {
            get
            {
                // Returns a new array on every call, so callers cannot change the internal list.
                return exercises.ToArray();
            }
        }

        public LessonInfo(string xmlString)
        {
            FromXml(xmlString);
        }

        /// <summary>
        /// Load lesson from xml string
        /// </summary>
        /// <param name="xml">Xml string</param>
        private void FromXml(string xml)
        {
            exercises.Clear();
            XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml));
            try
            {
                // Without a Lesson element nothing is read: the title stays null and the list
                // stays empty.
                if (reader.ReadToDescendant("Lesson"))
                {
                    //Read Title
                    if(!reader.ReadToDescendant("Title")) { return;}
                    // ReadString returns the text content of the Title element.
                    title = reader.ReadString();

                    //Read Exercises
                    if (reader.ReadToDescendant("Exercises"))
                    {
                        return;
                    }

                    // ReadToFollowing moves forward in document order, so Exercise elements at any
                    // depth after the current position are visited.
                    while (reader.ReadToFollowing("Exercise"))
                    {
                        // An Exercise element without attributes is skipped.
                        if (reader.HasAttributes)
                        {
                            int id = -1;
                            string title = "";
                            int score = 0;
                            int totalscore = 0;
                            int status = 0;
                            try
                            {
                                // Only the id attribute is used, and it only decides whether the
                                // exercise is kept; it is not stored. id="3" is kept. A missing id
                                // stays -1 and is dropped. id="x" throws FormatException, and the
                                // continue moves on to the next exercise.
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "id")
                                    {
                                        id = Int32.Parse(reader.Value);
                                    }
                                }
                            }
                            catch (FormatException)
                            {
                                continue;
                            }

                            // Returns the reader from the attributes to the element itself, so its
                            // children can be searched.
                            reader.MoveToElement();
                            if (id >= 0)
                            {
                                // Title, Score, TotalScore and Status are looked for in that
                                // order. ReadToNextSibling only moves forward, so an element
                                // placed before one that was already read is not found and keeps
                                // its default.
                                if (reader.ReadToDescendant("Title"))
                                {
                                    title = reader.ReadString();
                                }

                                // A non-numeric value leaves that field at 0 without dropping the
                                // exercise.
                                try
                                {
                                    if (reader.ReadToNextSibling("Score"))
                                    {
                                        score = Int32.Parse(reader.ReadString());
                                    }
                                }
                                catch (FormatException)
                                {
                                }

                                try
                                {
                                    if (reader.ReadToNextSibling("TotalScore"))
                                    {
                                        totalscore = Int32.Parse(reader.ReadString());
                                    }
                                }
                                catch (FormatException)
                                {
                                }

                                try
                                {
                                    if (reader.ReadToNextSibling("Status"))
                                    {
                                        status = Int32.Parse(reader.ReadString());
                                    }
                                }
                                catch (FormatException)
                                {
                                }



                                // Added even when some fields were missing, with their defaults:
                                // "" for the title and 0 for the numbers.
                                exercises.Add(new ExerciseInfo(title, score, totalscore, status));
                            }
                        }
                    }
                }
            }
            finally
            {
                // Closes the reader on every path, including the early returns.
                reader.Close();
            }
        }
    }
}
