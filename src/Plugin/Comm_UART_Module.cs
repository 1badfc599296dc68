/*
 * Wraps one SerialPort. Failures in creating, opening, writing and reading come back as false, -1
 * or null rather than as exceptions. Create builds the port, and Open opens it; if that throws,
 * Open retries through Mono's internal stream without touching DTR. The send and read methods then
 * use the port until Dispose. Create must come before every other instance call, since each of
 * them uses the port it sets. Under Mono, the static constructor also hides three properties from
 * property grids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace Utility
{
    public class Comm_UART_Module
    {
        private SerialPort port;

        // Mono's SerialPort throws NotImplementedException from these getters, which FormMain's property grid
        // reads when it shows the port: leave them out of what the grid sees.
        private class MonoSerialPortProvider : TypeDescriptionProvider
        {
            private class Description : CustomTypeDescriptor
            {
                public Description(ICustomTypeDescriptor parent) : base(parent) { }

                /// <summary>
                /// The filter only drops those three names, and every other property keeps the
                /// default description.
                /// </summary>
                public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) =>
                    new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>()
                        .Where(p => !new[] { "DiscardNull", "ParityReplace", "ReceivedBytesThreshold" }.Contains(p.Name)).ToArray());
            }

            /// <summary>
            /// The default provider is passed as the parent, so everything not overridden here is
            /// answered as before.
            /// </summary>
            public MonoSerialPortProvider() : base(TypeDescriptor.GetProvider(typeof(SerialPort))) { }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) =>
                new Description(base.GetTypeDescriptor(objectType, instance));
        }

        static Comm_UART_Module()
        {
            // The Mono.Runtime type exists only on Mono, so on .NET the grid still sees every
            // property.
            if (Type.GetType("Mono.Runtime") != null)
                TypeDescriptor.AddProvider(new MonoSerialPortProvider(), typeof(SerialPort));
        }

        public static List<string> GetActivePortsFullName()
        {
            try
            {
                // A port named COM3 becomes "Serial Port (COM3)". On failure the result is null,
                // not an empty list.
                return SerialPort.GetPortNames().Select(name => "Serial Port (" + name + ")").ToList();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool Create(string portName, int baud, int dataBits, Parity parity, StopBits stopBits)
        {
            try
            {
                // SerialPort takes parity before data bits, hence the reordering. Construction
                // does not open the port; a bad argument fails here.
                port = new SerialPort(portName, baud, parity, dataBits, stopBits);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Open()
        {
            try
            {
                port.Open();
                return true;
            }
            catch (Exception)
            {
                // Any exception from Open, not only the DTR refusal, leads to this second attempt,
                // whose result is returned.
                return OpenPty();
            }
        }

        // Mono 6.8 sets DTR while opening a port, which a pty (socat's serial line) refuses on Linux 5.13
        // and later (ENOTTY): open it as Mono does, without touching the modem lines.
        private bool OpenPty()
        {
            const BindingFlags any = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            Type t = null;
            int fd = -1;
            try
            {
                // Passing true makes GetType throw where the Mono internal type is absent, so this
                // path then just returns false.
                t = typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream", true);
                fd = (int)t.GetMethod("open_serial", any).Invoke(null, new object[] { port.PortName });
                if (fd == -1 || !(bool)t.GetMethod("set_attributes", any).Invoke(null,
                    new object[] { fd, port.BaudRate, port.Parity, port.DataBits, port.StopBits, port.Handshake }))
                    throw new System.IO.IOException(port.PortName);
                // The object is created without running its constructor, so the fields set below
                // are its only state.
                object stream = FormatterServices.GetUninitializedObject(t);
                t.GetField("fd", any).SetValue(stream, fd);
                t.GetField("read_timeout", any).SetValue(stream, port.ReadTimeout);
                t.GetField("write_timeout", any).SetValue(stream, port.WriteTimeout);
                // Giving the SerialPort this stream and marking it open lets its Read, Write and
                // Dispose work as after a normal Open.
                typeof(SerialPort).GetField("stream", any).SetValue(port, stream);
                typeof(SerialPort).GetField("is_open", any).SetValue(port, true);
                return true;
            }
            catch (Exception)
            {
                // fd is set only after t was found, so t is not null here.
                if (fd != -1) { t.GetMethod("close_serial", any).Invoke(null, new object[] { fd }); }
                return false;
            }
        }

        // -1 (SerialPort.InfiniteTimeout): no limit
        public void SetTimeout(int readMs, int writeMs)
        {
            port.ReadTimeout = readMs;
            port.WriteTimeout = writeMs;
        }

        public SerialPort GetDevice()
        {
            return port;
        }

        public bool SendText(string text, int endCode)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            // -1 means no terminator; otherwise the low byte is appended, so "AT" with 13 sends 41
            // 54 0D.
            if (endCode != -1) data = data.Concat(new[] { (byte)endCode }).ToArray();
            return SendBinary(data, 0, data.Length);
        }

        public bool SendBinary(byte[] data, int offset, int length)
        {
            try
            {
                port.Write(data, offset, length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // reads until the endCode byte (kept), count bytes (0: to the end of buf) or the read timeout
        public int GetByte(ref byte[] buf, int offset, int endCode, int count)
        {
            // With count 0 and a 64-byte buf at offset 10, up to 54 bytes are read.
            if (count == 0) count = buf.Length - offset;
            int n = 0, b;
            // Bytes are 0 to 255, so an endCode of -1 never matches and reading stops only at
            // count or the timeout.
            while (n < count && (b = ReadByte()) >= 0)
            {
                buf[offset + n++] = (byte)b;
                // The end byte is stored and counted: with endCode 0x45, input 31 32 45 returns 3.
                if (b == endCode) break;
            }
            return n;
        }

        // the next byte, -1 at the timeout
        public int ReadByte()
        {
            try
            {
                // This waits up to ReadTimeout. Any exception, the timeout or another, is returned
                // as -1.
                return port.ReadByte();
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public void Dispose()
        {
            port.Dispose();
        }
    }
}
