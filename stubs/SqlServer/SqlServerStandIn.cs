// Stand-in for Microsoft SQL Server: a listener on 127.0.0.1 that speaks the part of the TDS 7.4
// protocol that System.Data.SqlClient uses, and hands every statement to the SQLite Database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
	/// <summary>
	/// Stand-in for SQL Server: serves each client connection on its own thread.
	/// </summary>
	public class SqlServerStandIn
	{
		private static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
		private static readonly DateTime Epoch = new DateTime(1900, 1, 1);
		private TcpListener listener;
		private Database database;

		/// <summary>
		/// Makes the database from the script; Start then listens on 127.0.0.1 at the port.
		/// </summary>
		public SqlServerStandIn(int port, string scriptPath)
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			database = new Database(scriptPath);
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			Thread thread = new Thread(Accept);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Stop();
		}

		private void Accept()
		{
			try
			{
				while(true)
				{
					TcpClient client = listener.AcceptTcpClient();
					Thread thread = new Thread(() => Serve(client));
					thread.IsBackground = true;
					thread.Start();
				}
			}
			catch(SocketException)
			{
				// Stop closed the listener.
			}
		}

		/// <summary>
		/// Reads one message after another and answers each, until the client goes.
		/// </summary>
		private void Serve(TcpClient client)
		{
			using(client)
			{
				NetworkStream stream = client.GetStream();
				try
				{
					while(true)
					{
						MemoryStream message = new MemoryStream();
						byte[] header = new byte[8];
						do
						{
							stream.ReadExactly(header);
							byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
							stream.ReadExactly(payload);
							message.Write(payload);
						}
						while((header[1] & 0x01) == 0);
						Send(stream, Answer(header[0], message.ToArray()));
					}
				}
				catch(IOException)
				{
					// The client closed the connection.
				}
			}
		}

		/// <summary>
		/// Sends a reply split into packets of the agreed size, 4096 bytes.
		/// </summary>
		private void Send(NetworkStream stream, byte[] reply)
		{
			MemoryStream packets = new MemoryStream();
			int offset = 0;
			byte id = 1;
			do
			{
				int length = Math.Min(4088, reply.Length - offset);
				byte last = (byte)(offset + length == reply.Length ? 1 : 0);
				packets.Write(new byte[] { 0x04, last, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0x33, id++, 0 });
				packets.Write(reply, offset, length);
				offset += length;
			}
			while(offset < reply.Length);
			// One write, so that no packet waits on the client's delayed acknowledgement.
			stream.Write(packets.ToArray());
		}

		/// <summary>
		/// The reply to one message: PRELOGIN, LOGIN7, SQL batch or RPC.
		/// </summary>
		private byte[] Answer(byte type, byte[] message)
		{
			MemoryStream reply = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(reply);
			if(type == 0x12)
			{
				// VERSION and ENCRYPTION: encryption not supported, so no TLS.
				return new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02 };
			}
			if(type == 0x10)
			{
				// Anyone is let in: collation Chinese_PRC_CI_AS, LOGINACK for TDS 7.4, packet size 4096.
				writer.Write((byte)0xE3);
				writer.Write((ushort)8);
				writer.Write((byte)7);
				writer.Write((byte)5);
				writer.Write(Collation);
				writer.Write((byte)0);
				string program = "SQL Server stand-in";
				writer.Write((byte)0xAD);
				writer.Write((ushort)(11 + program.Length * 2));
				writer.Write(new byte[] { 0x01, 0x74, 0x00, 0x00, 0x04 });
				WriteString(writer, program, false);
				writer.Write(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
				writer.Write((byte)0xE3);
				writer.Write((ushort)19);
				writer.Write((byte)4);
				WriteString(writer, "4096", false);
				WriteString(writer, "4096", false);
				WriteDone(writer, 0xFD, 0, 0);
				return reply.ToArray();
			}
			if(type != 0x01 && type != 0x03)
			{
				WriteDone(writer, 0xFD, (ushort)(type == 0x06 ? 0x20 : 0), 0);
				return reply.ToArray();
			}
			// Both start with ALL_HEADERS, whose first four bytes give its length.
			int start = BitConverter.ToInt32(message, 0);
			byte done = (byte)(type == 0x01 ? 0xFD : 0xFE);
			try
			{
				Result result;
				if(type == 0x01)
					result = database.Execute(Encoding.Unicode.GetString(message, start, message.Length - start), new Dictionary<string, object>());
				else
				{
					BinaryReader reader = new BinaryReader(new MemoryStream(message, start, message.Length - start));
					int nameLength = reader.ReadUInt16();
					// 0xFFFF is followed by a procedure id, 10 for sp_executesql.
					string procedure = nameLength == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
					if(procedure == null)
						reader.ReadUInt16();
					reader.ReadUInt16();
					List<object> values = new List<object>();
					Dictionary<string, object> parameters = new Dictionary<string, object>();
					while(reader.BaseStream.Position < reader.BaseStream.Length)
					{
						string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
						reader.ReadByte();
						values.Add(ReadValue(reader));
						// sp_executesql's @stmt and @params come first and have no name.
						if(name.Length > 0)
							parameters[name] = values[values.Count - 1];
					}
					result = procedure == null ? database.Execute((string)values[0], parameters) : database.Call(procedure, parameters);
				}
				foreach(ResultSet set in result.Sets)
					WriteSet(writer, set, (byte)(type == 0x01 ? 0xFD : 0xFF));
				WriteDone(writer, done, (ushort)(result.RowCount >= 0 ? 0x10 : 0), Math.Max(result.RowCount, 0));
			}
			catch(Exception e)
			{
				reply.SetLength(0);
				string server = "127.0.0.1";
				writer.Write((byte)0xAA);
				writer.Write((ushort)(15 + e.Message.Length * 2 + server.Length * 2));
				writer.Write(50000);
				writer.Write((byte)1);
				writer.Write((byte)16);
				writer.Write((ushort)e.Message.Length);
				writer.Write(Encoding.Unicode.GetBytes(e.Message));
				WriteString(writer, server, false);
				writer.Write((byte)0);
				writer.Write(1);
				WriteDone(writer, done, 0x02, 0);
			}
			return reply.ToArray();
		}

		/// <summary>
		/// Reads one parameter value after its TYPE_INFO; what SQLite stores for it, or DBNull.
		/// </summary>
		private object ReadValue(BinaryReader reader)
		{
			byte type = reader.ReadByte();
			if(type == 0x26 || type == 0x68 || type == 0x6E || type == 0x6F)
			{
				reader.ReadByte();
				int length = reader.ReadByte();
				if(length == 0)
					return DBNull.Value;
				if(type == 0x26)
					return length == 8 ? reader.ReadInt64() : reader.ReadInt32();
				if(type == 0x68)
					return (int)reader.ReadByte();
				if(type == 0x6E)
					return (double)(((long)reader.ReadInt32() << 32 | reader.ReadUInt32()) / 10000m);
				DateTime time = length == 4
					? Epoch.AddDays(reader.ReadUInt16()).AddMinutes(reader.ReadUInt16())
					: Epoch.AddDays(reader.ReadInt32()).AddTicks(reader.ReadUInt32() * 100000L / 3);
				return time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			}
			// The string types: varchar, char, text in code page 936; nvarchar, nchar, ntext in UCS-2.
			bool isLong = type == 0x23 || type == 0x63;
			if(isLong)
				reader.ReadInt32();
			else
				reader.ReadUInt16();
			reader.ReadBytes(5);
			int size = isLong ? reader.ReadInt32() : reader.ReadUInt16();
			if(size == -1 || (!isLong && size == 0xFFFF))
				return DBNull.Value;
			Encoding encoding = type == 0xE7 || type == 0xEF || type == 0x63 ? Encoding.Unicode : Encoding.GetEncoding(936);
			return encoding.GetString(reader.ReadBytes(size));
		}

		/// <summary>
		/// Writes COLMETADATA, a ROW for each row and the DONE of one result set.
		/// </summary>
		private void WriteSet(BinaryWriter writer, ResultSet set, byte done)
		{
			byte[] types = new byte[set.Names.Count];
			writer.Write((byte)0x81);
			writer.Write((ushort)types.Length);
			for(int i = 0; i < types.Length; i++)
			{
				string name = set.Types[i];
				types[i] = name == "bit" ? (byte)0x68 : name == "money" ? (byte)0x6E : name.Contains("date") ? (byte)0x6F
					: name.StartsWith("int") ? (byte)0x26 : name == "float" || name == "real" ? (byte)0x6D : (byte)0xE7;
				writer.Write(0);
				writer.Write((ushort)0x0009);
				writer.Write(types[i]);
				if(types[i] == 0xE7)
				{
					writer.Write((ushort)0xFFFF);
					writer.Write(Collation);
				}
				else
					writer.Write((byte)(types[i] == 0x26 ? 4 : types[i] == 0x68 ? 1 : 8));
				WriteString(writer, set.Names[i], false);
			}
			foreach(object[] row in set.Rows)
			{
				writer.Write((byte)0xD1);
				for(int i = 0; i < types.Length; i++)
				{
					object value = row[i];
					if(value is DBNull)
						writer.Write(types[i] == 0xE7 ? new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF } : new byte[1]);
					else if(types[i] == 0xE7)
						WriteString(writer, Convert.ToString(value, CultureInfo.InvariantCulture), true);
					else if(types[i] == 0x26)
					{
						writer.Write((byte)4);
						writer.Write(Convert.ToInt32(value));
					}
					else if(types[i] == 0x68)
					{
						writer.Write((byte)1);
						writer.Write(Convert.ToBoolean(value));
					}
					else
					{
						writer.Write((byte)8);
						if(types[i] == 0x6D)
							writer.Write(Convert.ToDouble(value));
						else if(types[i] == 0x6E)
						{
							long money = (long)Math.Round(Convert.ToDecimal(value, CultureInfo.InvariantCulture) * 10000);
							writer.Write((int)(money >> 32));
							writer.Write((uint)money);
						}
						else
						{
							DateTime time = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
							writer.Write((time.Date - Epoch).Days);
							writer.Write((uint)Math.Round(time.TimeOfDay.Ticks * 3 / 100000.0));
						}
					}
				}
			}
			WriteDone(writer, done, 0x11, set.Rows.Count, 0xC1);
		}

		/// <summary>
		/// Writes a B_VARCHAR (a byte of length), or a PLP value for an nvarchar(max) column.
		/// </summary>
		private void WriteString(BinaryWriter writer, string text, bool isPlp)
		{
			byte[] bytes = Encoding.Unicode.GetBytes(text);
			if(!isPlp)
				writer.Write((byte)text.Length);
			else
			{
				writer.Write((ulong)bytes.Length);
				if(bytes.Length > 0)
					writer.Write(bytes.Length);
			}
			writer.Write(bytes);
			if(isPlp)
				writer.Write(0);
		}

		/// <summary>
		/// Writes a DONE, DONEPROC or DONEINPROC token.
		/// </summary>
		private void WriteDone(BinaryWriter writer, byte token, ushort status, long rowCount, ushort command = 0xC5)
		{
			writer.Write(token);
			writer.Write(status);
			writer.Write(command);
			writer.Write(rowCount);
		}
	}
}
