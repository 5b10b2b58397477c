/*
 * Carries one JSON-serialized value of T per pipe connection on the local machine. Send is the
 * client: it connects, writes one value and closes. On the server side, Recieve or a background
 * listener waits for a client and reads its value. Start runs the listener, which keeps each fresh
 * stream in _pipe so Stop can close it, and passes each value to the OnRequest handlers.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Newtonsoft.Json;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.AppLink {
  public class NamedPipe<T> : IDisposable {
    public delegate void Request(T t);

    private readonly string     _pipeName;
    private NamedPipeServerStream _pipe;
    private bool                _isDisposed;
    private Thread              _server;
    private bool                _running;
    private event Request       _request;

    public NamedPipe(string pipeName) {
      _isDisposed         = false;
      _pipeName           = pipeName;
      _server             = new Thread(Main);
      _server.Name        = "NamedPipe(" + pipeName + ")";
      _server.IsBackground = true;
      _running = false;
    }

    public event Request OnRequest {
      add    => _request += value;
      remove => _request -= value;
    }

    public static void Send(string pipeName, T t) {
      using NamedPipeClientStream nps = new NamedPipeClientStream(".", pipeName, PipeDirection.Out);
      JsonSerializer              js  = new JsonSerializer();

      // Connect waits with no timeout for a server; the writer is disposed first, flushing the
      // JSON into the pipe.
      nps.Connect();
      using StreamWriter sw = new StreamWriter(nps);
      js.Serialize(sw, t);
    }


    public static T Recieve(string pipeName) {
      using NamedPipeServerStream nps = new NamedPipeServerStream(pipeName, PipeDirection.In);
      return Recieve(nps);
    }

    public void Start() {
      if (_isDisposed)
        return;

      if (!_running) {
        // Set before starting so the loop condition holds on its first check.
        _running = true;
        _server.Start();
      }
    }

    public void Stop() {
      _running = false;
      if (_pipe != null) {
        // Closing the stream the listener waits on makes that wait fail, so its loop sees _running
        // false.
        _pipe.Close();
      }
    }

    public void Dispose() {
      _isDisposed = true;
      Stop();
      if (_request != null) {
        _request = null;
      }
    }

    private void Main() {
      while (_running && !_isDisposed) {
        try {
          using var npss = _pipe = new NamedPipeServerStream(_pipeName);
          var t = Recieve(_pipe);
          // A failed read yields default(T), which handlers can receive; values arriving after
          // Stop are dropped.
          if (_request != null && _running) {
            _request.Invoke(t);
          }
        }
        catch (ThreadAbortException) { }
        catch (IOException ex) {
          Log.Exception(this, "NamedPipe", ex, "Pipe server error");
          // Pauses briefly before building the next server stream.
          Thread.Sleep(TimeSpan.FromMilliseconds(30));
        }
        catch (Exception ex) {
          Log.Exception(this, "NamedPipe", ex, "Pipe server error");
          // Any other exception ends the listener thread.
          return;
        }
      }
    }

    private static T Recieve(NamedPipeServerStream nps) {
      JsonSerializer js = new JsonSerializer();

      try {
        nps.WaitForConnection();
        using StreamReader sr = new StreamReader(nps, leaveOpen: true);
        var obj = js.Deserialize(sr, typeof(T));
        if (obj is T t)
          return t;
      }
      catch (IOException ex) {
        Log.Exception(typeof(NamedPipe<T>), "NamedPipe", ex, "Connection died");
      }

      return default;
    }
  }
}
