using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace MAssist
{
  /// <summary>
  /// Sends each entry as one UDP datagram (UTF-8) to a log listener on this machine: host and
  /// port come from the logger's setting, and only a loopback host is accepted.
  /// </summary>
  [Serializable]
  public class MLogSocketWriter : MLogWriter
  {
    public string host = "127.0.0.1";
    public int port = 9999;

    private UdpClient _client;
    private IPEndPoint _endPoint;

    protected override bool open()
    {
      IPAddress address;
      if (host == "localhost")
      {
        address = IPAddress.Loopback;
      }
      else if (!IPAddress.TryParse(host, out address) || !IPAddress.IsLoopback(address))
      {
        UnityEngine.Debug.LogWarning(MLogConsoleWriter.PREFIX + "MLogSocketWriter writes to loopback only, not to " + host);
        return false;
      }
      if (port <= 0 || port > 65535)
      {
        UnityEngine.Debug.LogWarning(MLogConsoleWriter.PREFIX + "MLogSocketWriter port out of range : " + port);
        return false;
      }

      if (_client != null)
      {
        _client.Close();
      }
      _endPoint = new IPEndPoint(address, port);
      _client = new UdpClient(address.AddressFamily);
      return true;
    }

    protected override void write(MLogData logData)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(format(logData));
      _client.Send(bytes, bytes.Length, _endPoint);
    }
  }
}
