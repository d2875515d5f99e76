/*
 * Declares the WCF contracts for a Pronounce service: a session-based call that sends one string
 * and returns one string, event subscription calls, and a one-way callback for pushed events. The
 * enums list channel transports, command tokens and service states.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Reflection.Emit;
using System.Reflection;

namespace Pronounce
{
    public enum ChannelType : int { net_tcp, net_pipe};

    /// <summary>
    /// Constant space for commands.  Token inside XML data (request, acknoledge or error)
    /// </summary>
    public enum cmd
    {
        next, previous, gotoposition, say, record, play, saveaudio,
        saveaudiocompressed, savework, saveworkcompressed, collectaudio, collectwork,
        collectreport, openexercise,
        clear, user, exercise, countsentences, currentsentence, currentposition,
        triedsentences, score, totalscore, averagescore,
        voice, status, host, colorarray, newsubscriber,
        fullstatus,

        logoff, shutdown, unknown, errormessage, operationfailure, instancearguments, featureset, lablicense, locallicense, nop
    }

    /// <summary>
    /// SessionMode.Required needs a binding that supports sessions. CallbackContract makes the
    /// contract duplex, so a client must supply an IPronounceCallback implementation when it
    /// connects.
    /// </summary>
    [ObfuscationAttribute(Exclude = true)]
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IPronounceCallback))]
    interface IPronounceSvc
    {
         [OperationContract] void SubscribeToEvents();
         [OperationContract] void UnsubscribeToEvents();

         [OperationContract] string ProcessRequest(string request);

    }

    /// <summary>
    /// The client's channel to the service: the contract and the channel's own state.
    /// </summary>
    interface IPronounceSvcChannel : IPronounceSvc, IClientChannel
    {
    }

    [ObfuscationAttribute(Exclude = true)]
    public interface IPronounceCallback
    {
      /// <summary>
      /// IsOneWay means the service does not wait for the client to handle the event, and the
      /// method cannot return a value.
      /// </summary>
      [OperationContract(IsOneWay = true)] void OnEvent(string args);
    }

    public enum status {listening, recording, playing, saveaudio,saveaudiocompressed, savework,
            saveworkcompressed, collectwork, collectaudio, collectreport, openexercise, errplaybackfailed, errchannelnotopen,
            errsendfailed, errcollectfailed, errsrenginefailed, errmissingdata, errsavefailed, errgeneric, ready}

}
