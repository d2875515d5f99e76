/*
 * Carries one state-manager notification as event data: the event kind, the classroom, session and
 * user it concerns, a login status, a state list with its operation, and one boolean flag.
 */
using System;
using STM.Enums;
using STM.Objects;

namespace StudentApplication
{
   public class StmEventArgs : EventArgs
   {
      /// <summary>
      /// Takes all eight values at once. Every property also has a setter, so the values can still
      /// be changed after construction.
      /// </summary>
      public StmEventArgs(StateManagerEventType typeParameter, IClassRoom classroomParameter, ISession sessionParameter, IUser userParameter, LoginStatus logOnStatusParameter, IStateList statelistParameter, StateOperation operationParameter, bool bDataParameter)
      {
         type         = typeParameter;
         classroom    = classroomParameter;
         session      = sessionParameter;
         user         = userParameter;
         logOnStatus  = logOnStatusParameter;
         statelist    = statelistParameter;
         operation    = operationParameter;
         bData        = bDataParameter;
      }
      private StateManagerEventType type;
      public StateManagerEventType Event
      {
         get   { return type; }
         set   { type = value; }
      }

      private IClassRoom classroom;
      public IClassRoom Classroom
      {
         get   { return classroom; }
         set   { classroom = value; }
      }

      private ISession session;
      public ISession Session
      {
         get   { return session; }
         set   { session = value; }
      }

      private IUser user;
      public IUser User
      {
         get   { return user; }
         set   { user = value; }
      }

      private LoginStatus logOnStatus;
      public LoginStatus LogOnStatus
      {
         get   { return logOnStatus; }
         set   { logOnStatus = value; }
      }

      private IStateList statelist;
      /// <summary>
      /// Statelist and Operation have the types that CommonDataApi's GetChangedUserProperty,
      /// GetChangedSessionProperty and GetChangedClassroomProperty take as inputs.
      /// </summary>
      public IStateList Statelist
      {
         get   { return statelist; }
         set   { statelist = value; }
      }

      private StateOperation operation;
      public StateOperation Operation
      {
         get   { return operation; }
         set   { operation = value; }
      }

      private bool bData;
      /// <summary>
      /// Truth exposes the field bData, which the constructor sets from its last argument.
      /// </summary>
      public bool Truth
      {
         get   { return bData; }
         set   { bData = value;  }
      }
   }
}
