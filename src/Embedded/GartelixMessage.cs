/*
 * Pairs a GartelixPacket with the delivery settings a sender needs: a timeout, a retry count,
 * whether a response is expected, and a callback for that response. One constructor builds the
 * outgoing packet and picks its message code from requiresResponse. The other wraps a packet that
 * already exists, with no timeout, retries or handler. Both set Identity to id, system and name
 * joined by "::", the same form as a handler's UID.
 */
namespace Gartelix.Embedded
{
    public class GartelixMessage
    {
        public GartelixPacket vp_packet;
        public handler_ResponseReceived ResponseHandler;

        private uint u32_timeout;
        private uint u32_retries;
        private bool flg_requiresResponse;
        private string str_id;

        public string Identity
        {
            get { return this.str_id; }
        }

        public uint Timeout
        {
            get { return this.u32_timeout; }
        }

        public uint Retries
        {
            get { return this.u32_retries; }
        }

        public bool ResponseRequired
        {
            get { return this.flg_requiresResponse; }
        }

        /// <summary>
        /// Timeout and retries are stored as given, and the handler defaults to null, so a response
        /// can be required with no callback set.
        /// </summary>
        public GartelixMessage(string id, string system, string name, string payload, uint timeout, uint retries = 0, bool requiresResponse = false, handler_ResponseReceived function_completeHandler = null)
        {
            // A message that needs a response is built as a command, and a plain action as a
            // notice that needs no response.
            if (requiresResponse)
            {
                this.vp_packet = new GartelixPacket(id, system, name, (byte)GartelixMessageCode.MESSAGING_COMMAND, payload, null);
            }
            else
            {
                this.vp_packet = new GartelixPacket(id, system, name, (byte)GartelixMessageCode.MESSAGING_NO_RESPONSE, payload, null);
            }

            this.u32_timeout = timeout;
            this.u32_retries = retries;
            this.flg_requiresResponse = requiresResponse;
            this.ResponseHandler = function_completeHandler;
            this.str_id = id + "::" + system + "::" + name;
        }

        public GartelixMessage(GartelixPacket packet)
        {
            // The packet's own message code is not read, so ResponseRequired stays false even when
            // the packet is a command.
            this.vp_packet = packet;
            this.u32_timeout = 0;
            this.u32_retries = 0;
            this.flg_requiresResponse = false;
            this.ResponseHandler = null;
            this.str_id = packet.ID + "::" + packet.SYSTEM + "::" + packet.NAME;
        }
    }
}
