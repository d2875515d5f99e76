/*
 * Builds and parses the text messages passed as commands: a cmd name, a space, then optional data.
 * For errors and failures, that data is a status name and a message joined by ¤. CmdBuilder splits
 * off the command word and its data, and ErrBuilder then splits that data into status and message.
 * Unknown command or status names fall back to cmd.unknown or status.errgeneric instead of
 * throwing.
 */
using System;
using System.Linq;

namespace Pronounce
{
    public class ErrBuilder
    {
        const string cmdSeparator = " "; // This character cannot be used for anything else
        const string errSeparator = "¤"; // ¤ This character cannot be used for anything else, even double quotes

        public static string Error(status errStatus, string errMessage)
        {
            // Example: Error(s, "disk full") gives "errormessage s¤disk full", so a receiver uses
            // CmdBuilder.ParseCmdData to get "s¤disk full" before calling ParseError or
            // ParseMessage.
            return cmd.errormessage.ToString() + cmdSeparator + errStatus.ToString() + errSeparator + errMessage;
        }

        public static string Failure(status failStatus, string failMessage)
        {
            return cmd.operationfailure.ToString() + cmdSeparator + failStatus.ToString() + errSeparator + failMessage;
        }

        public static status ParseError(string errDataString)
        {
            // The limit of 2 keeps any later ¤ inside the message. With no ¤, the split yields one
            // element, so the whole string is parsed as the status.
            string[] splits = (errDataString.Split(errSeparator.ToCharArray(), 2));
            string sErrStatus = splits[0];
            try
            {
                return (status)Enum.Parse(typeof(status), sErrStatus);
            }
            catch
            {
                return status.errgeneric;
            }
        }

        public static status ParseFailure(string failDataString)
        {
            return ErrBuilder.ParseError(failDataString);
        }

        public static string ParseMessage(string errDataString)
        {
            string[] splits = (errDataString.Split(errSeparator.ToCharArray(), 2));
            if (splits.Count() <= 1)
                return "";
            return splits[1];
        }

    }

    public class CmdBuilder
    {
        const string cmdSeparator = " "; // This character cannot be used for anything else

        public static string Command(cmd myCommand)
        {
            return myCommand.ToString();
        }

        public static string Command(cmd myCommand, string myParams)
        {
            return myCommand.ToString() + cmdSeparator + myParams ;
        }
        public static string Command(cmd myCommand, status myStatus)
        {
            return myCommand.ToString() + cmdSeparator + myStatus.ToString();
        }

        public static cmd ParseCmd(string task)
        {
            // Only the first space splits, so the data after the command may itself contain
            // spaces.
            string[] splits = (task.Split(cmdSeparator.ToCharArray(), 2));
            string sCmd = splits[0];
            try
            {
                return (cmd)Enum.Parse(typeof(cmd), sCmd);
            }
            catch
            {
                return cmd.unknown;
            }
        }

        public static string ParseCmdData(string task)
        {
            string[] splits = (task.Split(cmdSeparator.ToCharArray(), 2));
            if (splits.Count() <= 1)
                return "";
            return splits[1];
        }

    }
}
