/*
 * Wraps a connection type as a combo box entry whose text comes from resources: TcpIp shows the
 * TCP/IP label, and every other type shows the serial label.
 */
using Seagull.Scales.Configuration.Properties;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// A <see cref="ComboBoxItem"/> for a kind of scale connection.
    /// </summary>
    public class ConnectionItem : ComboBoxItem
    {
        private ScaleDefinition.ConnectionType _portType;

        public ConnectionItem(ScaleDefinition.ConnectionType portType)
            : base(portType == ScaleDefinition.ConnectionType.TcpIp ? Resources.IdsTcpIpConnection : Resources.IdsSerialConnection)
        {
            _portType = portType;
        }

        public ScaleDefinition.ConnectionType PortType
        {
            get { return _portType; }
        }
    }
}
