/*
 * Sends JSON requests to a server over TCP and turns the JSON replies into bytes or values. Each
 * DoMethod and GetServerData overload fills a parameter object, serializes it, passes it to
 * SendString with method id 0 and deserializes the reply, decoding base64 payloads into bytes.
 * SendString writes a length-prefixed frame, reads a status byte and an optional length-prefixed
 * reply, and reconnects on failure. Init must run first, because Stream, the timeouts and the
 * retry loop depend on the Client, IP and Port it sets. Sends on one instance are serialized by
 * locking on the instance.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Velrinex.Client.Common.Utils.Interfaces;

namespace Velrinex.Client.Windows.ServerCommunicator
{
    public class ServerSubConnector : ITcpConnector
    {
        /// <summary>
        /// Upper bound on attempts in SendString; each failed attempt counts once, so after four
        /// failures an empty string is returned.
        /// </summary>
        public static readonly int MaxTries = 4;

        /// <summary>
        /// Reads the stream from the current Client on every access, so after a reconnect in
        /// SendString it refers to the new connection; it throws if Init has not run, since Client
        /// is still null.
        /// </summary>
        public NetworkStream Stream => Client.GetStream();

        TcpClient Client;

        public string IP
        {
            get { return _iP; }
            private set { _iP = value; }
        }

        string _iP;

        public int Port
        {
            get { return _port; }
            private set { _port = value; }
        }

        int _port;

        /// <summary>
        /// Reports 0 and ignores writes while Client is null, so a value set before Init is not
        /// kept.
        /// </summary>
        public int ReceiveTimeout { get { return Client != null ? Client.ReceiveTimeout : 0; } set { if (Client != null) { Client.ReceiveTimeout = value; } } }

        public int SendTimeout { get { return Client != null ? Client.SendTimeout : 0; } set { if (Client != null) { Client.SendTimeout = value; } } }


        public byte[] DoMethod(string sessionGuid, string method, out int dataLength, out bool existsMoreData)
        {
            var data = new MethodParams();
            data.SessionGuid = sessionGuid;
            data.MethodName = method;

            ResultData resultData = JsonConvert.DeserializeObject<ResultData>(SendString(0, JsonConvert.SerializeObject(data)));

            // Both out values are copied from the reply as the server reports them, not computed
            // from the decoded bytes.
            dataLength = resultData.Length;
            existsMoreData = resultData.ExistsMoreData;

            return Convert.FromBase64String(resultData.Data);
        }

        public byte[] DoMethod(string sessionGuid, string method, byte[] compressData, out int dataLength, out bool existsMoreData)
        {
            var data = new CompressMethodParams();
            data.SessionGuid = sessionGuid;
            data.MethodName = method;
            // The binary payload is base64 encoded so it can travel inside a JSON string.
            data.CompressData = Convert.ToBase64String(compressData);

            ResultData resultData = JsonConvert.DeserializeObject<ResultData>(SendString(0, JsonConvert.SerializeObject(data)));

            dataLength = resultData.Length;
            existsMoreData = resultData.ExistsMoreData;

            return Convert.FromBase64String(resultData.Data);
        }

        public byte[] DoMethod(string sessionGuid, string method, string data, out int dataLength, out bool existsMoreData, bool bCompress)
        {
            var methodParams = new StringMethodParams();
            methodParams.SessionGuid = sessionGuid;
            methodParams.MethodName = method;
            // Unlike the byte overload, the string is placed in CompressData as it is, without
            // base64, and bCompress travels in Enabled.
            methodParams.CompressData = data;
            methodParams.Enabled = bCompress;

            ResultData resultData = JsonConvert.DeserializeObject<ResultData>(SendString(0, JsonConvert.SerializeObject(methodParams)));

            dataLength = resultData.Length;
            existsMoreData = resultData.ExistsMoreData;

            return Convert.FromBase64String(resultData.Data);
        }

        public void GetServerData(string sessionGuid, out int sessionCount, out DateTime lastAccess, out string version)
        {
            var data = new GetServerDataParams();
            data.SessionGuid = sessionGuid;

            GetDataResult resultData = JsonConvert.DeserializeObject<GetDataResult>(SendString(0, JsonConvert.SerializeObject(data)));

            sessionCount = resultData.SessionCount;
            lastAccess = resultData.LastAccess;
            version = resultData.Version;
        }

        public void Init(string ip, int port)
        {
            Client = new TcpClient();

            // Only the exact string "localhost" is mapped to the IPv4 loopback address; other host
            // names go to Connect unchanged.
            if (ip == "localhost")
            {
                ip = "127.0.0.1";
            }

            IP = ip;
            Port = port;

            Client.Connect(IP, Port);
            // The getters read from the Client just created, so each timeout is assigned the value
            // it already has.
            Client.ReceiveTimeout = ReceiveTimeout;
            Client.SendTimeout = SendTimeout;
        }

        public void Reset()
        {
            Init(IP, Port);
        }

        public string SendString(byte methodId, string str)
        {
            string output = string.Empty;
            int i = 0;
            bool success = false;

            lock (this)
            {
                // The loop ends on the first success or after MaxTries failed attempts.
                while (i < MaxTries && !success)
                {
                    try
                    {
                        UTF8Encoding utf8encoding = new UTF8Encoding(false);
                        byte[] binarydata = utf8encoding.GetBytes(str);
                        var outStream = new BufferedStream(Stream);
                        BinaryWriter writer = new BinaryWriter(outStream);
                        // A socket that is readable or has bytes pending before anything is sent,
                        // such as leftover data or a closed connection, is treated as a failure so
                        // the catch block reconnects.
                        if (Client.Client.Poll(1, SelectMode.SelectRead) || Client.Client.Available != 0)
                            throw new Exception("Zeitüberschreitung beim Serverzugriff ");

                        // Frame layout: one method byte, a four-byte little-endian length, then
                        // UTF-8 bytes without a BOM; for "{}" with id 0 that is 00, 02 00 00 00,
                        // 7B 7D.
                        writer.Write(methodId);
                        writer.Write(binarydata.Length);
                        writer.Write(binarydata, 0, binarydata.Length);
                        writer.Flush();
                        outStream.Flush();

                        BinaryReader reader = new BinaryReader(Stream);

                        // A status byte of 0 or 1 carries no body and leaves output empty; only a
                        // value above 1 is followed by a length and the reply bytes.
                        if (reader.ReadByte() > 1)
                        {
                            int length = reader.ReadInt32();
                            byte[] returndata = reader.ReadBytes(length);
                            output = utf8encoding.GetString(returndata);
                        }

                        success = true;
                    }
                    catch (Exception ex)
                    {
                        Velrinex.Client.Common.Logging.Log.Error(this, ex, "Fehler beim Senden an den Server");
                        i++;
                        Console.WriteLine("Verbindungsfehler: " + ex?.ToString());
                        try
                        {
                            // The reconnect uses fixed one-second timeouts, unlike Init, and the
                            // loop then resends the same request if tries remain.
                            Client = new TcpClient();
                            Client.Connect(IP, Port);
                            Client.ReceiveTimeout = 1 * 1000;
                            Client.SendTimeout = 1 * 1000;
                        }
                        catch (Exception ex_connect)
                        {
                            Velrinex.Client.Common.Logging.Log.Error(this, ex_connect, "Fehler beim Senden an den Server");
                            Console.WriteLine("Wiederverbindung fehlgeschlagen: " + ex_connect?.ToString());
                            // Waits one second after a failed reconnect before the next attempt.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }
            }

            return output;
        }

        public void GetServerData(string sessionGuid, out DateTime lastAccess, out string version)
        {
            // The session count is discarded; only the last access time and version reach the
            // caller.
            GetServerData(sessionGuid, out _, out lastAccess, out version);
        }

        public void GetServerData(string sessionGuid, out int sessionCount, out string version)
        {
            GetServerData(sessionGuid, out sessionCount, out _, out version);
        }
    }
}
