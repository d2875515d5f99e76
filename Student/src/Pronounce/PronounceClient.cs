/*
 * Connects to a remote "pronounce" service over a WCF duplex channel and relays traffic in both
 * directions through one event. A constructor starts a background worker that builds a TCP or
 * named-pipe binding, creates the channel with this object as the callback target, and then
 * subscribes to service events on a second worker. Once subscribed, a one-minute timer sends a nop
 * command through ServiceRequest to keep the connection in use. Outgoing requests and incoming
 * callbacks each run on a new BackgroundWorker, and replies, local errors and service events all
 * reach the application through DataReceived. Dispose stops the timer, unsubscribes while the
 * channel is open, and closes it with a one-second wait.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.ServiceModel.Channels;
using System.ComponentModel;

namespace Pronounce
{
    /// <summary>
    /// UseSynchronizationContext = false makes WCF run OnEvent on its own threads instead of
    /// posting it to the context of the thread that created the client, such as a UI thread.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false)]
    class PronounceClient : IPronounceCallback
    {
        /// <summary>
        /// Assigned by OpenChannel on a background thread, so it stays null from construction until
        /// that worker reaches CreateChannel.
        /// </summary>
        private IPronounceSvcChannel clientChannel;
        /// <summary>
        /// myHost and myChannelType carry OpenChannelAsync's arguments to the worker's DoWork
        /// handler, which is started without an argument.
        /// </summary>
        private string myHost;
        private ChannelType myChannelType;

        /// <summary>
        /// Raised from background threads, both for service callbacks and for status or error
        /// strings built locally by CmdBuilder and ErrBuilder.
        /// </summary>
        public event DataReceivedHandler DataReceived;
        public delegate void DataReceivedHandler(object sender, string e);
        public delegate void OnEvent_delegate(string e);
        public string Id; // Identifier for this client (normally a computer name, local or remote)
        public string Host; // Client application connection attempts to this host in shared mode
        public string User; // Identifier for the user of this client

        /// <summary>
        /// Created only after SubscribeToEvents succeeds.
        /// </summary>
        private Timer timerKeepAlive; 

        #region constructors
        /// <summary>
        /// The parameterless constructor always connects over a named pipe to localhost.
        /// </summary>
        public PronounceClient()
        {
            OpenChannelAsync("localhost", ChannelType.net_pipe);
        }

        public PronounceClient(string svcHostName)
        {
            // An empty host name leaves the client without any channel; no connection is
            // attempted.
            if (svcHostName == "")
                return;

            OpenChannelAsync(svcHostName,ChannelType.net_tcp);
        }

        public PronounceClient(string svcHostName, ChannelType channelType)
        {
            if (svcHostName == "")
                return;

            OpenChannelAsync(svcHostName, channelType);
        }
        #endregion

        ~PronounceClient()
        {
            Dispose();
        }

        public void Dispose()
        {
            try
            {
                // Any failure while disposing the timer is ignored so the channel can still be
                // closed.
                if (timerKeepAlive != null)
                {
                    timerKeepAlive.Dispose();
                }
            }
            catch ( Exception ex)
            {
                // intentional
            }

            try
            {

                // Unsubscribing is attempted only on an opened channel; its failure is logged and
                // does not prevent the Close below.
                if (clientChannel.State == CommunicationState.Opened)
                {
                    clientChannel.UnsubscribeToEvents();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Channel unsubscribe from events failed: " + ex.ToString());
            }
            try
            {
                clientChannel.Close(new TimeSpan(0,0,1)); // wait for 1 second
            }
            catch (Exception ex)
            {
                Console.WriteLine("Channel close failed: " + ex.ToString());
            }
        }


        #region open channel

        /// <summary>
        /// Returns at once; the binding, channel creation and subscription all happen on a
        /// thread-pool thread.
        /// </summary>
        private void OpenChannelAsync(string svcHostName, ChannelType channelType)
        {
            myHost = svcHostName;
            myChannelType = channelType;
            BackgroundWorker bwOpenChannel = new BackgroundWorker();
            bwOpenChannel.DoWork += new DoWorkEventHandler(bwOpenChannel_DoWork);
            bwOpenChannel.RunWorkerAsync();
        }

        private void bwOpenChannel_DoWork(object sender, DoWorkEventArgs e)
        {
            OpenChannel(myHost, myChannelType);
        }

        private void OpenChannel(string svcHostName, ChannelType channelType)
        {
            // The stopwatch only feeds the timing lines written to the console.
            System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            

            // Create the callback client...
            this.Id = svcHostName;
            System.ServiceModel.Channels.Binding binding;
            
            EndpointAddress endpointAddress;

            switch (channelType)
            {
                case ChannelType.net_tcp:
                    binding = new NetTcpBinding(SecurityMode.None);
                    endpointAddress = new System.ServiceModel.EndpointAddress(new Uri("net.tcp://" + svcHostName + "/pronounce"), EndpointIdentity.CreateSpnIdentity("WCFServer/" + Environment.MachineName));
                    break;

                case ChannelType.net_pipe:
                    binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                    endpointAddress = new System.ServiceModel.EndpointAddress(new Uri("net.pipe://" + svcHostName + "/pronounce"), EndpointIdentity.CreateSpnIdentity("WCFServer/" + Environment.MachineName));
                    break;

                default:
                    Console.WriteLine("OpenChannel - Channel type not supported: " + channelType.ToString());
                    return;

            }

            Console.WriteLine("binding " + stopWatch.ElapsedMilliseconds);

            // Passing this as the callback instance makes the service's callbacks arrive in
            // OnEvent on this object.
            System.ServiceModel.DuplexChannelFactory<IPronounceSvcChannel> factory = new DuplexChannelFactory<IPronounceSvcChannel>(this, binding,endpointAddress);
            this.clientChannel = factory.CreateChannel();
            // Each service call through this channel times out after three seconds.
            clientChannel.OperationTimeout = new TimeSpan(0,0,3);

            Console.WriteLine("create channel " + stopWatch.ElapsedMilliseconds);

            // Subscribing runs on a separate worker, so the elapsed time logged below does not
            // include the subscription.
            BackgroundWorker bwEventSubscriber = new BackgroundWorker();
            bwEventSubscriber.DoWork += new DoWorkEventHandler(backgroundEventSubscriber_DoWork);
            bwEventSubscriber.RunWorkerAsync();

            Console.WriteLine("OpenChannel done in " + stopWatch.ElapsedMilliseconds);
            
            stopWatch.Stop();
        }

        private void backgroundEventSubscriber_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.clientChannel.SubscribeToEvents();

                // keep-alive
                timerKeepAlive = new Timer(timerKeepAlive_Tick);
                // The first tick fires 60000 ms after subscribing and then every 60000 ms.
                timerKeepAlive.Change(60000,60000); // one minute

                Console.WriteLine("Subsribed to remote host events: " + this.clientChannel.RemoteAddress?.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not communicate with " + myHost + "\r\n" + ex.Message);
                // A failed subscription is reported to the application as an errchannelnotopen
                // error carrying the exception message, and the keep-alive timer is never started.
                DataReceived.Invoke(this, ErrBuilder.Error(status.errchannelnotopen, ex.Message));
            }
        }
        private void timerKeepAlive_Tick(Object sender)
        {
            // The nop goes through ServiceRequest, so a send failure or a closed channel shows up
            // as a status event on DataReceived.
            ServiceRequest(CmdBuilder.Command(cmd.nop,""));
        }

        #endregion

        /// <summary>
        /// Callback entry point
        /// </summary>
        /// <param name="e">Event status be received</param>
        public void OnEvent(string e)
        {
            Console.WriteLine("PronounceClient OnEvent " + e);
            // User and Host are updated only for user and host commands, but every callback,
            // whatever its command, is forwarded unchanged to DataReceived.
            cmd resultCMD = CmdBuilder.ParseCmd(e);
            string resultData = CmdBuilder.ParseCmdData(e);
            switch (resultCMD)
            {
                case cmd.user:
                    this.User = resultData; // Shared mode user responding
                    break;
                case cmd.host:
                    this.Host = resultData; // Shared mode host name
                    break;
            }

            // Inform the client application of the event asynchronously
            // due to http://msdn.microsoft.com/en-us/library/system.servicemodel.ioutputchannel.aspx
            BackgroundWorker bwEventTrigger = new BackgroundWorker();
            // Raising the event on another worker lets the callback return to WCF without waiting
            // for the application's handlers.
            bwEventTrigger.DoWork += new DoWorkEventHandler(backgroundEventTrigger_DoWork);
            bwEventTrigger.RunWorkerAsync(e);
        }

        private void backgroundEventTrigger_DoWork(object sender, DoWorkEventArgs e)
        {
            DataReceived.Invoke(this, (string)e.Argument);
        }

        /// <summary>
        /// Returns before the request is sent; the outcome arrives only through DataReceived.
        /// </summary>
        public void ServiceRequest(string myRequest)
        {
            BackgroundWorker bwRequestProcessing = new BackgroundWorker();
            bwRequestProcessing.DoWork += new DoWorkEventHandler(backgroundServiceRequest_DoWork);
            bwRequestProcessing.RunWorkerAsync(myRequest);
        }

        private void backgroundServiceRequest_DoWork(object sender, DoWorkEventArgs e)
        {
            string myRequest = (string)e.Argument;
            try
            {
                // There are three outcomes: an opened channel sends the request and nothing is
                // raised, an exception raises errsendfailed, and any other channel state raises
                // errchannelnotopen.
                if (clientChannel.State == CommunicationState.Opened)
                {
                    clientChannel.ProcessRequest(myRequest);
                    return;
                }
            }
            catch (Exception ex)
            {
                DataReceived.Invoke(this, CmdBuilder.Command(cmd.status, status.errsendfailed));
                return;
            }
            DataReceived.Invoke(this, CmdBuilder.Command(cmd.status, status.errchannelnotopen));

        }

        /// <summary>
        /// Reads the state of the current channel.
        /// </summary>
        public CommunicationState CommState { get { return clientChannel.State; } }

        /// <summary>
        /// Setting this changes only the stored host name and does not reopen the channel.
        /// </summary>
        public string HostAddress
        {
            get { return myHost; }
            set { myHost = value; }
        }
    }
}
