/*
 * Declares contracts for calling server methods, for loading and saving settings and files, and
 * for talking to a server over TCP. IServiceClient makes one async call with a session GUID, a
 * method name and string data, and can take an optional timeout. ITcpConnector works synchronously
 * with bytes, and its out parameters report the returned length and whether more data remains.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.Utils.Interfaces
{
    public interface IServiceClient
    {
        Task<string> DoMethodAsync(string sessionGuid, string method, string data, TimeSpan? timeout = null);
    }

    public interface ISettingsmanager
    {
        string LoadSetting(string settingName);
        void SaveSetting(string settingName, string value);
        string ReadFile(string pathName);
        void WriteFile(string pathName, string content);
    }

    [UsedByPlugins]
    public interface ITcpConnector
    {
        string IP { get; }
        int Port { get; }

        int ReceiveTimeout { get; set; }
        int SendTimeout { get; set; }

        string SendString(byte methodId, string str);

        [UsedByPlugins]
        void Init(string ip, int port);

        void Reset();

        /// <summary>
        /// The DoMethod overloads differ only in payload: none, a byte array named compressData, or
        /// a string whose compression bCompress chooses. Each returns bytes plus dataLength and
        /// existsMoreData.
        /// </summary>
        byte[] DoMethod(string sessionGuid,
            string method,
            out int dataLength,
            out bool existsMoreData);

        byte[] DoMethod(string sessionGuid,
            string method,
            byte[] compressData,
            out int dataLength,
            out bool existsMoreData);

        byte[] DoMethod(string sessionGuid,
            string method,
            string data,
            out int dataLength,
            out bool existsMoreData,
            bool bCompress);

        void GetServerData(string sessionGuid,
            out int sessionCount,
            out DateTime lastAccess,
            out string version);
    }
}
