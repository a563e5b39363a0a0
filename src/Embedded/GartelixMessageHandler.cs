using Gartelix.DML;

namespace Gartelix.Embedded
{
    public class GartelixMessageHandler
    {
        public string UID;
        public string ID;
        public string System;
        public string Name;
        public handler_MessageReceived handler;

        public GartelixMessageHandler(string id, string system, string name, handler_MessageReceived msgHandler)
        {
            // UID joins id, system and name with "::", so ("A","B","C") gives "A::B::C", the same
            // form GartelixMessage uses for Identity.
            this.UID = id + "::" + system + "::" + name;
            this.ID = id;
            this.System = system;
            this.Name = name;
            this.handler = msgHandler;
        }
    }
}
