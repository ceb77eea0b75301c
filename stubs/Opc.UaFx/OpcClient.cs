// Stand-in for the Opc.UaFx client and the OPC UA server it talks to (neither is available here).
// The server address names a local text file holding the address space: one node a line, two spaces
// of indent a level, "NodeId;DisplayName", and ";DataType" on variable (tag) nodes (a NodeId may be "ns=2;s=Name").
// The file is read on each browse or read, so a change of the server shows on the next one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Opc.UaFx.Client
{
    /// <summary>
    /// State goes Created, then Connected after Connect, and Disconnected after Disconnect or
    /// Dispose; browsing and reading need Connected and look ids up in a tree Load rebuilds, its
    /// parents list holding the ancestors by indent.
    /// </summary>
    public enum OpcClientState
    {
        Created,
        Connected,
        Disconnected
    }

    public class OpcClientIdentity
    {
        public OpcClientIdentity(string userName, string password)
        {
        }
    }

    public class OpcClientSecurity
    {
        public OpcClientIdentity UserIdentity { get; set; }
    }

    public class OpcNodeInfo
    {
        private readonly List<OpcNodeInfo> _children = new();

        internal OpcNodeInfo(string nodeId, string displayName, string dataType)
        {
            NodeId = nodeId;
            DisplayName = displayName;
            DataType = dataType;
        }

        internal string NodeId { get; }
        internal string DisplayName { get; }
        internal string DataType { get; }

        public OpcAttributeInfo Attribute(OpcAttribute attribute)
        {
            switch (attribute)
            {
                case OpcAttribute.NodeId:
                    return new OpcAttributeInfo(attribute, NodeId);
                case OpcAttribute.DisplayName:
                    return new OpcAttributeInfo(attribute, DisplayName);
                case OpcAttribute.DataType:
                    return DataType == null ? null : new OpcAttributeInfo(attribute, DataType);
                default:
                    return null;
            }
        }

        public IEnumerable<OpcNodeInfo> Children() => _children;

        internal void AddChild(OpcNodeInfo child) => _children.Add(child);
    }

    public class OpcClient : IDisposable
    {
        private readonly string _serverAddress;
        private string _path;

        public OpcClient(string serverAddress, OpcSecurityPolicy policy)
        {
            _serverAddress = serverAddress;
        }

        public OpcClientSecurity Security { get; } = new OpcClientSecurity();
        public OpcClientState State { get; private set; } = OpcClientState.Created;

        /// <summary>
        /// Opens no session and ignores policy and identity, succeeding whenever the path exists,
        /// unlike Opc.UaFx, which connects to a server.
        /// </summary>
        public void Connect()
        {
            _path = Uri.TryCreate(_serverAddress, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : _serverAddress;
            if (!File.Exists(_path))
            {
                throw new InvalidOperationException($"Connecting to '{_serverAddress}' failed: server not reachable.");
            }

            State = OpcClientState.Connected;
        }

        public void Disconnect()
        {
            State = OpcClientState.Disconnected;
        }

        public void Dispose() => Disconnect();

        public OpcNodeInfo BrowseNode(string nodeId) => Find(nodeId);

        /// <summary>
        /// Returns nothing, unlike Opc.UaFx, whose ReadNode returns the node's value.
        /// </summary>
        public void ReadNode(string nodeId) => Find(nodeId);

        private OpcNodeInfo Find(string nodeId)
        {
            if (State != OpcClientState.Connected)
            {
                throw new InvalidOperationException("The client is not connected.");
            }
            if (nodeId == null || !Load(File.ReadAllLines(_path)).TryGetValue(nodeId, out var node))
            {
                throw new InvalidOperationException($"BadNodeIdUnknown: '{nodeId}'.");
            }
            return node;
        }

        private static Dictionary<string, OpcNodeInfo> Load(IEnumerable<string> lines)
        {
            var nodes = new Dictionary<string, OpcNodeInfo>();
            var parents = new List<OpcNodeInfo>();

            foreach (var line in lines.Where(l => l.Trim().Length > 0))
            {
                var level = (line.Length - line.TrimStart(' ').Length) / 2;
                var fields = line.Trim().Split(';').ToList();
                if (fields.Count > 1 && fields[0].StartsWith("ns="))
                {
                    // "ns=2;s=Name" holds the separator itself
                    fields[0] += ";" + fields[1];
                    fields.RemoveAt(1);
                }
                var node = new OpcNodeInfo(fields[0], fields.Count > 1 ? fields[1] : fields[0], fields.Count > 2 && fields[2].Length > 0 ? fields[2] : null);

                if (level > parents.Count)
                {
                    throw new FormatException($"Address space: '{fields[0]}' is indented deeper than its parent.");
                }
                parents.RemoveRange(level, parents.Count - level);
                if (level > 0)
                {
                    parents[level - 1].AddChild(node);
                }
                parents.Add(node);
                nodes[node.NodeId] = node;
            }
            return nodes;
        }
    }
}
