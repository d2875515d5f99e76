using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using STM;
using STM.Enums;
using STM.Events;
using STM.Objects;

namespace PollQuery
{
	/// <summary>
	/// Student side of the poll query. The tutor sets the state "PollQuery" on the student's user
	/// (directly, or inherited from its session or classroom). Its value is the poll data the tutor
	/// view hands on: "Q" maps to the question and each choice letter to its text. While the state
	/// is there, a frmStudentView shows the poll, and "PollQuery/ViewExists" is set on the student's
	/// own user as soon as the view stands. The chosen letter goes back as a string object to the
	/// user who set the poll. A string object from that user while the view is open is the correct
	/// answer. A new poll replaces the open view, and removing the state closes it.
	/// The views live on the thread of the program's first window (or, with none, on a thread of
	/// their own), which takes the changes in the order they came.
	/// </summary>
	public class Client
	{
		private IStateManager m_STM;
		private IUser m_Me;
		private Point m_pLocation;
		private string m_sCulture = "en";

		/// <summary>
		/// Runs every view call on the view thread.
		/// </summary>
		private Control m_Invoker;

		private frmStudentView m_View;
		private bool m_bViewExists;
		private IClassRoom m_Classroom;

		/// <summary>
		/// The user who set the open poll: answers go to this user, and correct answers come only from them.
		/// </summary>
		private IUser m_Tutor;

		private delegate void PollChanged_Delegate(IClassRoom a_pClassRoom, IStateList a_pStateList, StateOperation a_Operation);
		private delegate void ObjectReceived_Delegate(IUser a_pFrom, string sObject);
		private delegate void SetCulture_Delegate(string sCulture);
		private delegate void SetLocation_Delegate(Point pLocation);

		/// <summary>
		/// Needs the state manager connected, so that it knows this student's own user.
		/// New views open at pLocation until SetLocation moves them.
		/// </summary>
		public Client(IStateManager a_STM, Point pLocation)
		{
			m_STM = a_STM;
			m_pLocation = pLocation;
			m_STM.WhoAmI(ref m_Me);

			// Under Mono every thread that runs a message loop also takes the X events of the
			// other threads' windows, and a second loop ends the program at random. The views
			// therefore join the loop of the program's first window, and only a program with
			// no window gets a view thread.
			if (Application.OpenForms.Count > 0)
			{
				m_Invoker = Application.OpenForms[0];
			}
			else
			{
				StartViewThread();
			}

			m_STM.Events.HookProperty(Constants.PN_POLLQUERY, new STMUserPropertyChanged(STM_PollQueryChanged));
			m_STM.CommonOperationsInterface.Events.eventUserObjectReceived += new STMUserObjectReceived(STM_eventUserObjectReceived);
		}

		private void StartViewThread()
		{
			ManualResetEvent oReady = new ManualResetEvent(false);
			Thread oThread = new Thread(() =>
			{
				m_Invoker = new Control();
				IntPtr hHandle = m_Invoker.Handle;
				oReady.Set();
				Application.Run();
			});
			oThread.Name = "PollQuery view";
			oThread.IsBackground = true;
			oThread.SetApartmentState(ApartmentState.STA);
			oThread.Start();
			oReady.WaitOne();
		}

		/// <summary>
		/// The culture of the view texts: an open view changes at once, and later ones open with it.
		/// </summary>
		public string Culture
		{
			get
			{
				return m_sCulture;
			}
			set
			{
				m_sCulture = value;
				m_Invoker.BeginInvoke(new SetCulture_Delegate(SetCulture), value);
			}
		}

		/// <summary>
		/// Moves the open view, and views opened later, to pLocation.
		/// </summary>
		public void SetLocation(Point pLocation)
		{
			m_Invoker.BeginInvoke(new SetLocation_Delegate(SetViewLocation), pLocation);
		}

		private void SetCulture(string sCulture)
		{
			if (m_View != null)
			{
				m_View.CultureChanged(sCulture);
			}
		}

		private void SetViewLocation(Point pLocation)
		{
			m_pLocation = pLocation;
			if (m_View != null)
			{
				m_View.SetLocation(pLocation);
			}
		}

		private void STM_PollQueryChanged(IClassRoom a_pClassRoom, IUser a_pUser, string a_strName, IStateList a_pStateList, StateOperation a_Operation)
		{
			// Every student's poll state is reported here. Only this student's own poll is shown.
			if (a_pUser == null || !a_pUser.Equals(m_Me))
			{
				return;
			}
			m_Invoker.BeginInvoke(new PollChanged_Delegate(PollChanged), a_pClassRoom, a_pStateList, a_Operation);
		}

		private void PollChanged(IClassRoom a_pClassRoom, IStateList a_pStateList, StateOperation a_Operation)
		{
			CloseView();
			SortedList oPollData = a_pStateList.Value as SortedList;
			if (a_Operation == StateOperation.Remove || oPollData == null)
			{
				return;
			}

			m_Classroom = a_pClassRoom;
			m_Tutor = a_pStateList.Creator;
			// Copy the list: the view removes "Q" from the list it gets, and the state keeps its own value.
			m_View = new frmStudentView((SortedList) oPollData.Clone(), m_sCulture, m_pLocation);
			m_View.ViewCreated += View_ViewCreated;
			m_View.PollAnswerAccepted += View_PollAnswerAccepted;
			m_View.Show();
		}

		private void CloseView()
		{
			if (m_View == null)
			{
				return;
			}
			m_View.Close();
			m_View = null;

			if (m_bViewExists)
			{
				m_bViewExists = false;
				IPropertyBag oBag = new PropertyBag();
				oBag.SetProperty(Constants.PN_POLLQUERY_VIEWEXISTS, null);
				m_STM.CommonOperationsInterface.RemoveState(m_Classroom, m_Me, oBag);
			}
		}

		private void View_ViewCreated()
		{
			m_bViewExists = true;
			IPropertyBag oBag = new PropertyBag();
			oBag.SetProperty(Constants.PN_POLLQUERY_VIEWEXISTS, true);
			m_STM.CommonOperationsInterface.SetState(m_Classroom, m_Me, oBag);
		}

		private void View_PollAnswerAccepted(string sAnswer)
		{
			m_STM.CommonOperationsInterface.SendObject(m_Classroom, m_Tutor, sAnswer);
		}

		private void STM_eventUserObjectReceived(IUser a_pFrom, IClassRoom a_pClassRoom, object a_pObject)
		{
			string sObject = a_pObject as string;
			if (sObject != null)
			{
				m_Invoker.BeginInvoke(new ObjectReceived_Delegate(ObjectReceived), a_pFrom, sObject);
			}
		}

		private void ObjectReceived(IUser a_pFrom, string sCorrectAnswer)
		{
			if (m_View != null && a_pFrom != null && a_pFrom.Equals(m_Tutor))
			{
				m_View.CorrectAnswerReceived(sCorrectAnswer);
			}
		}
	}
}
