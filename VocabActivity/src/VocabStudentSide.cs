using STM;
using STM.Enums;
using STM.Events;
using STM.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using VocabActivity.Common;

namespace VocabActivity
{
    /// <summary>A test as the student takes it.</summary>
    class TakenVocabTest
    {
        public IClassRoom Classroom;
        public IItem Item;
        public IUser Teacher;
        public TestInfo Info;
        public TesterForm Tester; //null once the answers are sent
        public ResultsForm ResultsView; //the teacher's marking, once it came back
    }

    /// <summary>
    /// The student's half of the vocabulary test (VocabTeacherSide is the teacher's). It watches
    /// the state "Vocab/info" that the teacher sets on a classroom, session or user: a new test
    /// opens a TesterForm, and when that form closes (done, time up, or the state removed by the
    /// teacher) the TestResult goes to the teacher who set the state. Marked results the teacher
    /// sends back are shown in a ResultsForm.
    /// </summary>
    public class VocabStudentSide
    {
        // The student's name as the student application keeps it in its user's states.
        private const string NameState = "name";

        private InvokeHelper invoker;
        // Under Mono a second thread that pumps window messages (InvokeHelper's) also takes the
        // X events of the program's other windows and can end the program. In a program with a
        // window the forms therefore live on that window's thread; without one, on InvokeHelper's.
        private Control window;
        private List<TakenVocabTest> tests;
        private IStateManager stm;

        public VocabStudentSide(IStateManager stm)
        {
            if (Application.OpenForms.Count > 0)
                window = Application.OpenForms[0];
            else
                invoker = new InvokeHelper();
            this.stm = stm;
            tests = new List<TakenVocabTest>();

            if (stm.Events != null) {
                stm.Events.HookProperty(Common.States.TestInfo, new STMClassRoomPropertyChanged(Events_ClassRoomTestInfoChanged));
                stm.Events.HookProperty(Common.States.TestInfo, new STMSessionPropertyChanged(Events_SessionTestInfoChanged));
                stm.Events.HookProperty(Common.States.TestInfo, new STMUserPropertyChanged(Events_UserTestInfoChanged));
                stm.CommonOperationsInterface.Events.eventUserObjectReceived += new STMUserObjectReceived(Events_eventUserObjectReceived);
            }
        }

        /// <summary>
        /// Runs d on the forms' thread; false when called on it already.
        /// </summary>
        private bool Invoke(Delegate d, params object[] args)
        {
            if (window == null)
                return invoker.Invoke(d, args);
            if (!window.InvokeRequired)
                return false;
            window.BeginInvoke(d, args);
            return true;
        }

        private void Events_ClassRoomTestInfoChanged(IClassRoom a_pClassRoom, IClassRoom a_pItem, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation)
        {
            TestInfoChanged(a_pClassRoom, a_pItem, a_pStateList, a_StateOperation);
        }

        private void Events_SessionTestInfoChanged(IClassRoom a_pClassRoom, ISession a_pSession, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation)
        {
            TestInfoChanged(a_pClassRoom, a_pSession, a_pStateList, a_StateOperation);
        }

        private void Events_UserTestInfoChanged(IClassRoom a_pClassRoom, IUser a_pUser, string a_strName, IStateList a_pStateList, StateOperation a_StateOperation)
        {
            TestInfoChanged(a_pClassRoom, a_pUser, a_pStateList, a_StateOperation);
        }

        private delegate void TestInfoChangedHandler(IClassRoom c, IItem i, IStateList state, StateOperation operation);
        private void TestInfoChanged(IClassRoom c, IItem i, IStateList state, StateOperation operation)
        {
            try
            {
                if (Invoke(new TestInfoChangedHandler(TestInfoChanged), new object[] { c, i, state, operation }))
                    return;

                if (operation == StateOperation.DELETE)
                {
                    // The teacher ended the test: closing the form sends what was answered.
                    foreach (TakenVocabTest t in tests.ToArray())
                    {
                        if (t.Tester != null && t.Classroom.Equals(c) && t.Item.Equals(i))
                            t.Tester.Close();
                    }
                    return;
                }

                byte[] data = state.Value as byte[];
                if (data == null)
                    return;
                TestInfo info = BinarySerialization.DeserializeObject(data) as TestInfo;
                if (info == null)
                    return;

                TakenVocabTest test = tests.Find(t => t.Info.Equals(info));
                if (test != null && test.Tester != null)
                    return; //already answering this one

                if (test != null)
                {
                    // The teacher started the same test again.
                    tests.Remove(test);
                    if (test.ResultsView != null)
                        test.ResultsView.Dispose();
                }

                test = new TakenVocabTest();
                test.Classroom = c;
                test.Item = i;
                test.Teacher = state.Creator;
                test.Info = info;
                test.Tester = new TesterForm();
                test.Tester.SetTestInfo(info);
                test.Tester.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Tester_FormClosed);
                tests.Add(test);

                test.Tester.Show();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        private void Tester_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            TakenVocabTest test = tests.Find(t => t.Tester == sender);
            if (test == null)
                return;

            TestResult result = test.Tester.GetTestResult();
            test.Tester = null;
            if (result == null || test.Teacher == null || stm.CommonOperationsInterface == null)
                return;

            result.StudentName = GetMyName(test.Classroom);
            stm.CommonOperationsInterface.SendObject(test.Classroom, test.Teacher, result);
        }

        /// <summary>The teacher sends each student's marked result back (Show to students).</summary>
        private delegate void Events_eventUserObjectReceivedHandler(IUser a_pFrom, IClassRoom a_pClassRoom, Object a_pObject);
        private void Events_eventUserObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, Object a_pObject)
        {
            try
            {
                TestResult result = a_pObject as TestResult;
                if (result == null)
                    return;

                if (Invoke(new Events_eventUserObjectReceivedHandler(Events_eventUserObjectReceived), new object[] { a_pFrom, a_pClassRoom, a_pObject }))
                    return;

                TakenVocabTest test = tests.Find(t => t.Info.Id == result.Id);
                if (test == null)
                {
                    TestInfo info = new TestInfo(result.Id);
                    info.Words = result.Words;
                    test = new TakenVocabTest();
                    test.Classroom = a_pClassRoom;
                    test.Teacher = a_pFrom;
                    test.Info = info;
                    tests.Add(test);
                }

                if (test.ResultsView == null)
                    test.ResultsView = new ResultsForm(test.Info, true);

                IUser me = null;
                stm.WhoAmI(ref me);
                test.ResultsView.AddTestResult(me, result);
                if (!test.ResultsView.Visible)
                    test.ResultsView.Show();
                test.ResultsView.BringToFront();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        private string GetMyName(IClassRoom c)
        {
            IUser me = null;
            stm.WhoAmI(ref me);
            if (me != null && c != null)
            {
                IUser user = c.UserListInterface.GetUserInterface(me);
                object name = user != null ? user.StateListInterface.GetProperty(NameState) : null;
                if (name != null)
                    return name.ToString();
            }
            return Environment.UserName;
        }

        private delegate void CloseFormsHandler();
        /// <summary>
        /// Closes every open vocabulary window (the activity ended). A test still being answered
        /// sends what was answered so far, as when its time runs out.
        /// </summary>
        public void CloseForms()
        {
            if (Invoke(new CloseFormsHandler(CloseForms)))
                return;

            foreach (TakenVocabTest t in tests.ToArray())
            {
                if (t.Tester != null)
                    t.Tester.Close();
                if (t.ResultsView != null && t.ResultsView.Visible)
                    t.ResultsView.Close();
            }
        }
    }
}
