// Stand-in for the update site that 005 Update_PCAuto.Main calls under http://updates.example/SoftLog/.
// The program reaches it through http_proxy; it listens on 127.0.0.1, on the port given to it:
// version.txt answers the file beside this exe, InfosWtre.php appends its query to reports.txt
// in the working folder, anything else is 404.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

static class UpdateSite
{
    static void Main(string[] args)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!String.IsNullOrEmpty(reader.ReadLine())) { }
                // A proxied request names the absolute URL, a direct one only the path.
                Uri url = new Uri(new Uri("http://localhost/"), request.Length > 1 ? request[1] : "/");
                string status = "200 OK", body = "";
                if (url.AbsolutePath.EndsWith("/SoftLog/version.txt"))
                    body = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "version.txt"));
                else if (url.AbsolutePath.EndsWith("/SoftLog/InfosWtre.php"))
                    File.AppendAllText("reports.txt", Uri.UnescapeDataString(url.Query.TrimStart('?')) + Environment.NewLine);
                else
                    status = "404 Not Found";
                byte[] content = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(content, 0, content.Length);
            }
        }
    }
}
