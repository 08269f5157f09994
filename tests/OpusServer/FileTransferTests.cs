using System;
using System.IO;
using System.Linq;
using LORDELIX.Opus.Nucleus.FileTransfer;
using Xunit;

namespace LORDELIX.Tests.OpusServer
{
    [Collection("OpusServer")]
    public class FileTransferTests
    {
        private readonly OpusServerFixture _server;

        public FileTransferTests(OpusServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void UploadAndDownload_MoveAFileOfSeveralChunksIntact()
        {
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            var content = new byte[150000];
            new Random(7).NextBytes(content);
            const int chunkSize = 40000;
            Exception error = null;

            var upload = new Upload(_server.NewService());
            // Each chunk starts at (chunk − 1) × 40000, which must be below the length. For 150000
            // bytes that gives chunks 1–4, and the last one holds 30000 bytes.
            for (int chunk = 1; chunk * chunkSize - chunkSize < content.Length; chunk++)
            {
                byte[] part = content.Skip((chunk - 1) * chunkSize).Take(chunkSize).ToArray();
                // Chunk numbers start at 1.
                Assert.NotNull(upload.UploadFile(uid, null, new[] { "1_upload", "catalogue.bin", chunk.ToString(), "False" }, part, ref error));
                Assert.Null(error);
            }

            var download = new Download(_server.NewService());
            FileTransferInfo first = download.DownloadComponent(uid, null, new[] { "4_upload", "catalogue.bin", "1" }, ref error);
            Assert.Null(error);
            // More than one chunk is needed so that the loop below is exercised.
            Assert.True(first._Chunks > 1);
            Assert.Equal(content.LongLength, first._FileSize);
            var received = new MemoryStream();
            received.Write(first._Bytes, 0, first._Bytes.Length);
            // Chunk 1 came with the first call, so the loop starts at 2.
            for (int chunk = 2; chunk <= first._Chunks; chunk++)
            {
                FileTransferInfo next = download.DownloadComponent(uid, null, new[] { "4_upload", "catalogue.bin", chunk.ToString() }, ref error);
                received.Write(next._Bytes, 0, next._Bytes.Length);
            }
            Assert.Equal(content, received.ToArray());
        }

        [Fact]
        public void Upload_WithoutWriteRightAndDownloadOfAMissingFileReportTheirCodes()
        {
            string uid = _server.Logon("dealer", "secret-dealer", 10001);
            Exception error = null;
            // The dealer has no write right on this share. The upload yields null and the code
            // arrives as the error message.
            Assert.Null(new Upload(_server.NewService()).UploadFile(uid, null, new[] { "1_templates", "x.txt", "1", "False" }, new byte[1], ref error));
            Assert.Equal("NoPermisson", error.Message);

            FileTransferInfo missing = new Download(_server.NewService()).DownloadComponent(uid, null, new[] { "4_upload", "none.bin", "1" }, ref error);
            // A missing file is reported in _Error of the result.
            Assert.Equal(Errors.Codes.PathError, missing._Error);
        }
    }
}
