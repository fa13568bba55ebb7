/*
 * Wraps one SSH.NET SftpClient made from host, port, user and password; Connect and Disconnect act
 * only when the connection state needs it, and the directory and upload calls all go through that
 * client, so Connect comes first.
 */
using System.IO;
using Renci.SshNet;

namespace UPLoadSFTP
{
    /// <summary>
    /// Uploads files over SFTP (SSH.NET SftpClient).
    /// </summary>
    public class SFTPHelper
    {
        private readonly SftpClient sftp;

        public SFTPHelper(string host, string port, string user, string password)
        {
            // int.Parse throws on a port that is not a whole number, so a bad port fails here, not
            // at Connect.
            sftp = new SftpClient(host, int.Parse(port), user, password);
        }

        public void Connect()
        {
            if (!sftp.IsConnected)
                sftp.Connect();
        }

        public void Disconnect()
        {
            if (sftp.IsConnected)
                sftp.Disconnect();
        }

        public bool DirectoryIsExist(string remotePath)
        {
            return sftp.Exists(remotePath);
        }

        public void MakeDir(string remotePath)
        {
            sftp.CreateDirectory(remotePath);
        }

        /// <summary>
        /// Uploads the local file to remotePath, replacing a file that is there.
        /// </summary>
        public void Put(string localPath, string remotePath)
        {
            // The using block closes the local file even when the upload throws.
            using (FileStream file = File.OpenRead(localPath))
            {
                sftp.UploadFile(file, remotePath, true);
            }
        }
    }
}
