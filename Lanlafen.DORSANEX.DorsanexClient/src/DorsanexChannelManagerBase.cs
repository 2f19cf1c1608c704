/*
 * Base for a client that receives subscription data over the network and keeps its subscriptions
 * alive. Run starts a background renewal thread, then binds a snapshot UDP listener, a state UDP
 * listener and a TCP listener for detection progress, each on the first free port from 1000. Each
 * snapshot or state datagram is parsed, matched by id to an entry in a dictionary, written into
 * that entry and raised as an event. Derived classes supply the renew calls, and both dictionaries
 * are shared between threads and guarded by locking on the dictionary itself.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
  public abstract class DorsanexChannelManagerBase
  {
    protected ILogger Logger { get; }

    /// <summary>
    /// Keyed by subscription id. Every access locks on this instance because the renewal thread,
    /// the receive callbacks and public calls all touch it.
    /// </summary>
    protected Dictionary<Guid, ClientSnapshotSubscriptionData> subscriptionDataById = new Dictionary<Guid, ClientSnapshotSubscriptionData>();
    protected Dictionary<Guid, ClientStateSubscriptionData> stateSubscriptionDataById = new Dictionary<Guid, ClientStateSubscriptionData>();
    public delegate void ClientSnapshotDataHandler(DorsanexChannelManagerBase manager, ClientSnapshotSubscriptionData clientSubscriptionData);
    public event ClientSnapshotDataHandler ClientSnapshotDataChanged;

    public delegate void ClientStateDataHandler(DorsanexChannelManagerBase manager, ClientStateSubscriptionData clientSubscriptionData);
    public event ClientStateDataHandler ClientStateDataChanged;
    /// <summary>
    /// Set by ShutdownRenewWorder to end the renewal loop; Run resets it so the manager can start
    /// again after Shutdown.
    /// </summary>
    protected ManualResetEvent shutdownRenewEvent = new ManualResetEvent(false);
    protected Thread renewWorker;
    /// <summary>
    /// Interval in milliseconds for the renewal loop's elapsed-time check.
    /// </summary>
    protected const ushort RENEW_PERIOD = 15000; // 15 seconds
    protected const ushort EXPIRATION_PERIOD = 45000; // 45 seconds
    protected MultiProtocolUdpClient udpSnapshotClient;
    protected MultiProtocolUdpClient udpStateClient;
    protected MultiProtocolTcpClient detectEquipmentClient;
    private const int UDP_CLIENT_PORT_START_RANGE = 1000;
    private const int UDP_CLIENT_PORT_END_RANGE = 10000;

    public delegate void DetectEquipmentProgressDataHandler(DorsanexChannelManagerBase manager, DetectEquipmentProgressResponse response);
    public event DetectEquipmentProgressDataHandler DetectEquipmentProgressChanged;

    public virtual void SnapshotUnsubscribe(Guid subscriptionIdentifier)
    {
      lock (subscriptionDataById)
      {
        subscriptionDataById.Remove(subscriptionIdentifier);
      }
    }

    public virtual void StateUnsubscribe(Guid subscriptionIdentifier)
    {
      lock (stateSubscriptionDataById)
      {
        stateSubscriptionDataById.Remove(subscriptionIdentifier);
      }
    }

    protected abstract void RenewSnapshotSubscription(Guid snapshotIdentifier);

    /// <summary>
    /// Valid only after Run has created the snapshot client. Before that, reading it logs an error
    /// and throws.
    /// </summary>
    public int UdpSnapshotPort
    {
      get
      {
        if (udpSnapshotClient != null)
        {
          return udpSnapshotClient.Port;
        }

        Logger.LogError("UdpClient is null.");
        throw new NullReferenceException(nameof(udpSnapshotClient));
      }
    }

    public DorsanexChannelManagerBase(ILogger logger)
    {
      Logger = logger;
    }

    /// <summary>
    /// The renewal thread starts before any listener is bound. If no port can be bound,
    /// InvalidOperationException escapes while the thread keeps running until Shutdown.
    /// </summary>
    public virtual void Run()
    {
      shutdownRenewEvent.Reset();
      renewWorker = new Thread(RunRenewCicle) { IsBackground = true };
      renewWorker.Start();
      
      udpSnapshotClient = GetFreeUdpPort(SnapshotReceiveCallback);
      udpSnapshotClient.Listen();
      udpStateClient = GetFreeUdpPort(StateReceiveCallback);
      udpStateClient.Listen();
      detectEquipmentClient = GetFreeTcpPort(DetectionProgressChangedCallback);
      detectEquipmentClient.Listen();
    }

    /// <summary>
    /// The payload is one whole TCP connection's data. A parse failure is logged and the event is
    /// not raised.
    /// </summary>
    private void DetectionProgressChangedCallback(byte[] receivedBytes)
    {
      DetectEquipmentProgressResponse detectProgress;
      try
      {
        detectProgress = UdpParser.DetectProgressParseUdpDatagram(receivedBytes);
      }
      catch (Exception e)
      {
        Logger.LogError(e.Message, e);
        return;
      }

      DetectEquipmentProgressDataHandler eventHandler = DetectEquipmentProgressChanged;
      eventHandler?.Invoke(this, detectProgress);
    }

    /// <summary>
    /// Polls the shutdown event every 50 ms without blocking. Once more than RENEW_PERIOD has
    /// passed since the last round, it renews every snapshot subscription and then every state
    /// subscription. For example, starting at 0 s, the first round runs at the first poll after 15
    /// s, and the next comes about 15 s after that round ends. A failed renewal removes that
    /// subscription through the unsubscribe method.
    /// </summary>
    private void RunRenewCicle(object state)
    {
      var date = DateTime.Now;
      while (!shutdownRenewEvent.WaitOne(0))
      {
        //protect snapshot subscription from expiration
        if (date + TimeSpan.FromMilliseconds(RENEW_PERIOD) < DateTime.Now)
        {
          // Ids are copied under the lock so the renew calls run without holding it, and the
          // dictionary may change while they run.
          Guid[] ids;
          lock (subscriptionDataById)
            ids = subscriptionDataById.Keys.ToArray();
          foreach (var id in ids)
          {
            try
            {
              RenewSnapshotSubscription(id);
            }
            catch (Exception e)
            {
              Logger.LogError(e, "Error renewing snapshot subscription");
              try
              {
                SnapshotUnsubscribe(id);
              }
              catch (Exception e2)
              {
                Logger.LogError(e2, "Error unsubscribing from snapshot");
              }
            }
          }
          Guid[] stateIds;
          lock (stateSubscriptionDataById)
            stateIds = stateSubscriptionDataById.Keys.ToArray();
          foreach (var id in stateIds)
          {
            try
            {
              RenewStateSubscription(id);
            }
            catch (Exception e)
            {
              Logger.LogError(e, "Error renewing state subscription");
              try
              {
                StateUnsubscribe(id);
              }
              catch (Exception e2)
              {
                Logger.LogError(e2, "Error unsubscribing from state");
              }
            }
          }
          date = DateTime.Now;
        }
        Thread.Sleep(50);
      }
    }
    /// <summary>
    /// Throws KeyNotFoundException for an unknown id. The receive callback treats that as a stale
    /// subscription.
    /// </summary>
    protected ClientSnapshotSubscriptionData GetClientSnapshotSubscriptionData(Guid subscriptionIdentifier)
    {
      lock (subscriptionDataById)
        return subscriptionDataById[subscriptionIdentifier];
    }
    /// <summary>
    /// Parses a snapshot datagram and finds its subscription by the id it carries. It then
    /// overwrites that entry's timestamp and items and raises ClientSnapshotDataChanged with the
    /// same shared instance.
    /// </summary>
    private void SnapshotReceiveCallback(byte[] receivedBytes)
    {
      UdpParserResultItem resultItem;
      try
      {
        resultItem = UdpParser.Parse(receivedBytes);
      }
      catch(Exception ex)
      {
        Logger.LogError(ex, "Error parsing UDP datagram of snapshot");
        return;
      }
      ClientSnapshotSubscriptionData clientSubscriptionData;
      try
      { 
        // A datagram whose id is no longer in the dictionary lands here. The virtual unsubscribe
        // is still called with that id.
        clientSubscriptionData = GetClientSnapshotSubscriptionData(resultItem.SubscriptionIdentifier);
      }
      catch(Exception ex)
      {
        Logger.LogError(ex, "Error getting shapshot subscription data");
        try
        {
          SnapshotUnsubscribe(resultItem.SubscriptionIdentifier);
        }
        catch(Exception ex2)
        {
          Logger.LogError(ex2, "Error unsubscribing from snapshot");
        }
        return;
      }

      clientSubscriptionData.TimeStamp = resultItem.TimeStamp;
      // Each item's Value holds the whole parsed entry (name, value and type), not only its inner
      // value.
      clientSubscriptionData.Items = resultItem.Values.Select(item => new ClientSubscriptionItem(item.Name) {Value = item}).ToArray();

      try
      {
        // Handler exceptions are logged and swallowed so they never leave the receive callback.
        ClientSnapshotDataChanged?.Invoke(this, clientSubscriptionData);
      }
      catch(Exception ex)
      {
        Logger.LogError(ex, "Error invoking ClientSnapshotDataChanged subscription");
      }
    }

    private ClientStateSubscriptionData GetClientStateSubscriptionData(Guid subscriptionIdentifier)
    {
      lock (stateSubscriptionDataById)
        return stateSubscriptionDataById[subscriptionIdentifier];
    }
    /// <summary>
    /// Follows the same steps as SnapshotReceiveCallback, but uses the state dictionary and raises
    /// ClientStateDataChanged.
    /// </summary>
    private void StateReceiveCallback(byte[] receivedBytes)
    {
      UdpParserResultItem resultItem;
      try
      {
        resultItem = UdpParser.Parse(receivedBytes);
      }
      catch(Exception ex)
      {
        Logger.LogError(ex, "Error paring state UDP datagram");
        return;
      }

      ClientStateSubscriptionData clientSubscriptionData;
      try
      { 
        clientSubscriptionData = GetClientStateSubscriptionData(resultItem.SubscriptionIdentifier);
      }
      catch(Exception ex)
      {
        Logger.LogError(ex, "Error getting state subscription data");
        try
        {
          StateUnsubscribe(resultItem.SubscriptionIdentifier);
        }
        catch(Exception ex2)
        {
          Logger.LogError(ex2, "Error unsubscribing from state");
        }
        return;
      }
      
      clientSubscriptionData.TimeStamp = resultItem.TimeStamp;
      clientSubscriptionData.Items = resultItem.Values.Select(item => new ClientSubscriptionItem(item.Name) {Value = item}).ToArray();

      try
      {
        ClientStateDataChanged?.Invoke(this, clientSubscriptionData);
      }
      catch(Exception ex)
      {
        Logger.LogError(ex, "Error invoking ClientStateDataChanged subscription");
      }
    }

    /// <summary>
    /// Tries ports 1000 through 9999 in order and returns the first client whose constructor does
    /// not throw. If every port fails, it throws InvalidOperationException.
    /// </summary>
    private MultiProtocolUdpClient GetFreeUdpPort(Action<byte[]> receiveCallback)
    {
      MultiProtocolUdpClient udpClient = null;
      for (var port = UDP_CLIENT_PORT_START_RANGE; port < UDP_CLIENT_PORT_END_RANGE; port++)
      {
        try
        {
          udpClient = new MultiProtocolUdpClient(port, receiveCallback);
        }
        catch (Exception)
        {
          // ignored
        }

        if (udpClient != null)
          break;
      }

      if (udpClient == null)
        throw new InvalidOperationException();
      return udpClient;
    }

    /// <summary>
    /// Uses the same port search and range as GetFreeUdpPort, applied to the TCP listener.
    /// </summary>
    private MultiProtocolTcpClient GetFreeTcpPort(Action<byte[]> receiveCallback)
    {
      MultiProtocolTcpClient tcpClient = null;
      for (var port = UDP_CLIENT_PORT_START_RANGE; port < UDP_CLIENT_PORT_END_RANGE; port++)
      {
        try
        {
          tcpClient = new MultiProtocolTcpClient(port, receiveCallback);
        }
        catch (Exception)
        {
          // ignored
        }

        if (tcpClient != null)
          break;
      }

      if (tcpClient == null)
        throw new InvalidOperationException();
      return tcpClient;
    }

    protected abstract void RenewStateSubscription(Guid snapshotIdentifier);

    /// <summary>
    /// Signals the loop, then waits for the thread to finish its current round, which may include
    /// renew calls, before dropping the reference.
    /// </summary>
    private void ShutdownRenewWorder()
    {
      shutdownRenewEvent.Set();
      if (renewWorker.IsAlive)
        renewWorker.Join();
      renewWorker = null;
    }

    /// <summary>
    /// Ids are copied and the dictionaries cleared under their locks first, so callbacks and the
    /// renewal thread stop finding those entries. Each id is then still passed to the virtual
    /// unsubscribe methods. Listeners close last, after the renewal thread has been joined.
    /// </summary>
    public virtual void Shutdown()
    {
      Guid[] snapIds;
      lock (subscriptionDataById)
      {
        snapIds = subscriptionDataById.Keys.ToArray();
        subscriptionDataById.Clear();
      }
      foreach(var id in snapIds)
        SnapshotUnsubscribe(id);

      Guid[] stateIds;
      lock (stateSubscriptionDataById)
      {
        stateIds = stateSubscriptionDataById.Keys.ToArray();
        stateSubscriptionDataById.Clear();
      }
      foreach (var id in stateIds)
        StateUnsubscribe(id);

      // The null check lets Shutdown run without a prior Run, or run a second time.
      if (renewWorker != null)
        ShutdownRenewWorder();

      udpSnapshotClient?.Close();
      udpStateClient?.Close();
      detectEquipmentClient?.Close();    
    }
  }
}
