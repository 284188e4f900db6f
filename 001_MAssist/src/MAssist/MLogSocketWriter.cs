using System;
using System.Net.Sockets;
using System.Text;

namespace MAssist
{
  /// <summary>
  /// Sends each entry as one UDP datagram (UTF-8) to a log listener: host and port come from the
  /// logger's setting, by default this machine.
  /// </summary>
  [Serializable]
  public class MLogSocketWriter : MLogWriter
  {
    public string host = "127.0.0.1";
    public int port = 9999;

    private UdpClient _client;

    protected override bool open()
    {
      // Closing the previous client keeps a repeated Init from leaving a socket open.
      if (_client != null)
      {
        _client.Close();
      }
      _client = new UdpClient();
      return true;
    }

    protected override void write(MLogData logData)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(format(logData));
      // One datagram per entry, sent without any reply or delivery check.
      _client.Send(bytes, bytes.Length, host, port);
    }
  }
}
