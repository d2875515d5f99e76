/*
 * Teacher-side control of vocabulary tests. Start publishes a TestInfo as classroom state.
 * TestResult objects received from students are collected per test and shown in a ResultsForm.
 * Events from that form end the test, end the activity, or send the results back to the students.
 * Public entry points and the object-received handler re-queue themselves through an InvokeHelper,
 * so that work on the tests list and the forms runs on its single worker thread. A test is found
 * in the list by building a StartedVocabTest that holds only its id, because equality compares
 * TestInfo ids.
 */
using STM;
using STM.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using VocabActivity.Common;

namespace VocabActivity
{
    /// <summary>
    /// Pairs one student's result with counts of correct and total answers and with the user who
    /// sent it.
    /// </summary>
    class ScoredTestResult
    {
        public TestResult Result;
        public int Correct; //how many answers are correct
        public int Total; //how many answers in total
        public IUser IUser;
    }

    /// <summary>
    /// Record of one running test: the classroom and item it runs on, its possibly reduced word
    /// list, the results received per user, and the form that shows them.
    /// </summary>
    class StartedVocabTest
    {
        public IClassRoom Classroom;
        public IItem Item;
        public TestInfo Info;
        public Dictionary<IUser, TestResult> Results;
        public ResultsForm ResultsView;

        public StartedVocabTest()
        {

        }
        /// <summary>
        /// Builds a lookup key for IndexOf and Contains: a TestInfo carrying only the id.
        /// </summary>
        public StartedVocabTest(int id) {
            Info = new TestInfo(id);
        }
        public override bool Equals(object obj)
        {
            StartedVocabTest test = obj as StartedVocabTest;
            if (test == null)
            {
				return false;
			}
            // Equality compares TestInfo ids, while the hash code combines classroom and item;
            // List.IndexOf and Contains use only Equals.
            return test.Info.Equals(Info);
        }

        public override int GetHashCode()
        {
            return Classroom.GetHashCode() + Item.GetHashCode();
        }
    }
   
    

    public class VocabTeacherSide
    {
        private InvokeHelper invoker;

        public delegate void EndActivityHandler(IClassRoom c, IItem i, TestInfo info);
        public event EndActivityHandler EndActivity;

        /// <summary>
        /// Running tests. Start ends any earlier test on the same classroom and item before adding
        /// a new one.
        /// </summary>
        List<StartedVocabTest> tests;
        IStateManager stm;

        public VocabTeacherSide(IStateManager stm)
        {
            invoker = new InvokeHelper();
            this.stm = stm;
            tests = new List<StartedVocabTest>();

            if (stm.Events != null) {
                stm.CommonOperationsInterface.Events.eventUserObjectReceived += new STM.Events.STMUserObjectReceived(Events_eventUserObjectReceived);
            }
		}

		~VocabTeacherSide()
		{
		}

        public void Close() {
			// Lets queued work finish before Close drops whatever is left and stops the worker.
			invoker.WaitAll();
			invoker.Close();

            if (stm.Events != null) {
                stm.CommonOperationsInterface.Events.eventUserObjectReceived -= new STM.Events.STMUserObjectReceived(Events_eventUserObjectReceived);
            }
        }

        private delegate void Events_eventUserObjectReceivedHandler(IUser a_pFrom, IClassRoom a_pClassRoom, Object a_pObject);
        private void Events_eventUserObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, Object a_pObject)
        {
            try
            {
                // Called from another thread, this queues the same call and returns. When the
                // queued call runs on the worker, Invoke returns false and the body below
                // executes.
                if (invoker.Invoke(new Events_eventUserObjectReceivedHandler(Events_eventUserObjectReceived), new object[] { a_pFrom, a_pClassRoom, a_pObject }))
                {
					return;
				}

                TestResult result = a_pObject as TestResult;
                // Only results whose id matches a running test are recorded, after which the form
                // is shown or brought to the front. A second result from the same user makes
                // Dictionary.Add throw, and the catch below handles it.
                int index = tests.IndexOf(new StartedVocabTest(result.Id));
                if (result != null && index != -1)
                {
                    StartedVocabTest test = tests[index];
                    
                    test.Results.Add(a_pFrom, result);
                    test.ResultsView.AddTestResult(a_pFrom, result);

                    ShowResultsForm(test.Info);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);               
            }
        }




        private delegate void StartHandler(IClassRoom c, IItem i, TestInfo info);
        public void Start(IClassRoom c, IItem i, TestInfo info)
        {
            // End is queued before Start is, and the queue runs first in, first out, so the old
            // test on this classroom and item is removed before the new one is added.
            End(c, i);

			if (invoker.Invoke(new StartHandler(Start), new object[] { c, i, info }))
                return;

            StartedVocabTest test = new StartedVocabTest();
            test.Info = info;
            test.Classroom = c;
            test.Item = i;
            test.Results = new Dictionary<IUser, TestResult>();
           
            test.ResultsView = new ResultsForm(info, false);

            IUserListOwner owner = i as IUserListOwner;
            if (owner != null)
                test.ResultsView.StudentCount = owner.UserListInterface.Count - 1;
            else
                test.ResultsView.StudentCount = -1;

            // With Random set, a copy of the info drops randomly chosen words until Random remain;
            // for example, 20 words with Random 5 removes 15. The caller's TestInfo keeps its full
            // list, and nothing is removed when Random is at least the word count.
            if (test.Info.Random != 0)
            {
                test.Info = new TestInfo(test.Info);
                Random r = new Random((int) DateTime.Now.Ticks);
                for (int j = 0; j < info.Words.Count - info.Random; j++) {
                    test.Info.Words.RemoveAt( r.Next(test.Info.Words.Count));
                }
                // From here on, info is the reduced copy, so the published state holds only the
                // drawn words.
                info = test.Info;
            }

            test.ResultsView.ShowToStudents += new ResultsForm.ShowToStudentsHandler(ResultsView_ShowToStudents);
            test.ResultsView.EndTest += new ResultsForm.EndTestHandler(ResultsView_EndTest);
            test.ResultsView.EndActivity += new ResultsForm.EndActivityHandler(ResultsView_EndActivity);

            // Replaces any existing entry with the same test id.
            if (tests.Contains(test))
            {
                //is an old test
                tests.Remove(test);
            }
           
            tests.Add(test);

            IPropertyBag p_pBag = new PropertyBag();
            // The info is stored as BinaryFormatter bytes under the TestInfo key and set as the
            // state of this classroom item.
            p_pBag.SetProperty(Common.States.TestInfo, BinarySerialization.SerializeObject(info));
            if (stm.CommonOperationsInterface != null)
                stm.CommonOperationsInterface.SetState(c, i, p_pBag);
        }

        private void ResultsView_EndActivity(TestInfo test)
        {
            // Finds the running test by id and reports its classroom and item to EndActivity
            // subscribers.
            int p_iIndex = tests.IndexOf(new StartedVocabTest(test.Id));
            if (p_iIndex == -1)
                return;

            StartedVocabTest t = tests[p_iIndex];
            if (EndActivity != null)
                EndActivity.Invoke(t.Classroom, t.Item, test);
        }

        private void ResultsView_EndTest(TestInfo test)
        {
            int p_iIndex = tests.IndexOf(new StartedVocabTest(test.Id));
            if (p_iIndex == -1)
                return;
            StartedVocabTest t = tests[p_iIndex];
                
            IPropertyBag p_pBag = new PropertyBag();
            // Removes the published TestInfo state but keeps the test in the list with its form,
            // so the results stay available.
            p_pBag.SetProperty(Common.States.TestInfo, null);
            if (stm.CommonOperationsInterface != null)
                stm.CommonOperationsInterface.RemoveState(t.Classroom, t.Item, p_pBag);
        }

        private delegate void CloseResultFormHandler(TestInfo info);
        public void CloseResultForm(TestInfo info)
        {
			if (invoker.Invoke(new CloseResultFormHandler(CloseResultForm), new object[] { info }))
                return;
			
            int p_iIndex = tests.IndexOf(new StartedVocabTest(info.Id));
            if (p_iIndex == -1)
                return;
           
            StartedVocabTest t = tests[p_iIndex];
            // Closes the form only if it is showing.
            if (t.ResultsView.Visible)
                t.ResultsView.Close();
        }

        private delegate void ShowResultsFormHandler(TestInfo info);
        public void ShowResultsForm(TestInfo info)
        {
			if (invoker.Invoke(new ShowResultsFormHandler(ShowResultsForm), new object[] { info }))
                return;
			
            int p_iIndex = tests.IndexOf(new StartedVocabTest(info.Id));
            if (p_iIndex == -1)
            {
				return;
			}
            StartedVocabTest t = tests[p_iIndex];
            // A hidden form is shown with a new, empty Form as its owner, and BringToFront then
            // raises it in either case.
            if (!t.ResultsView.Visible) {
                Form f = new Form();
                f.BringToFront();
                t.ResultsView.Show(f);
                
            }
            t.ResultsView.BringToFront();
        }

        private void ResultsView_ShowToStudents(TestInfo test)
        {
            StartedVocabTest t = new StartedVocabTest(test.Id);
            int index = tests.IndexOf(t);
            if (index == -1)
            {
				return;
			}
            t = tests[index];
            // Sends each student back their own TestResult.
            foreach(var user in t.Results.Keys)
            {
                stm.CommonOperationsInterface.SendObject(t.Classroom, user, t.Results[user]);
            }
        }

        private delegate void EndHandler(IClassRoom c, IItem i);
        public void End(IClassRoom c, IItem i)
        {
			if (invoker.Invoke(new EndHandler(End), new object[] { c, i }))
                return;

            int index = -1;
            // Searches by classroom and item rather than by test id, since callers only know where
            // the test runs.
            for (int j = 0; j < tests.Count; j++)
            {
                if (tests[j].Classroom.Equals(c) && tests[j].Item.Equals(i))
                {
                    index = j;
                    break;
                }
            }

            if (index == -1)
            {
				return;
			}

            // Closes the form, clears the published state, then drops the test, so later results
            // for that id are ignored.
            tests[index].ResultsView.Close();
            IPropertyBag p_pBag = new PropertyBag();
            p_pBag.SetProperty(Common.States.TestInfo, null);
            stm.CommonOperationsInterface.RemoveState(c, i, p_pBag);
            
            tests.RemoveAt(index);
        }

        public void EndTest(IClassRoom c, IItem i)
        {
			if (invoker.Invoke(new EndHandler(EndTest), new object[] { c, i }))
                return;

            int index = -1;
            for (int j = 0; j < tests.Count; j++) {
                if (tests[j].Classroom.Equals(c) && tests[j].Item.Equals(i)) {
                    index = j;
                    break;
                }
            }
            if (index == -1)
            {
				return;
			}
            // Asks the results form to end the test. The test stays in the list, unlike in End.
            tests[index].ResultsView.EndTestPublic();
        }
    }
}
