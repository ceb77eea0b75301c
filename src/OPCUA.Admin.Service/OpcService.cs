/*
 * Reads an OPC UA server's address space into an ITreeOpc tree, using settings bound through
 * IOptions. GetTree lazily creates one cached OpcClient, connects it if needed, browses the
 * configured initial node, and recursively turns each node into a tag or a folder along with its
 * children.
 */
using Microsoft.Extensions.Options;
using OPCUA.Admin.Model.Configuration;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;
using OPCUA.Admin.Service.Interface;
using Opc.UaFx;
using Opc.UaFx.Client;

namespace OPCUA.Admin.Service
{
    public class OpcService : IOpcService
    {
        private readonly OpcSettings _options;
        /// <summary>
        /// Null until the first GetTree call, then reused by every later call.
        /// </summary>
        private OpcClient? _client;

        public OpcService(IOptions<OpcSettings> option)
        {
            _options = option.Value;
            if (!string.IsNullOrEmpty(_options.LicenseKey))
            {
                Licenser.LicenseKey = _options.LicenseKey;
            }
        }

        public Task<ITreeOpc> GetTree()
        {
            return Task.Run(() => {

                CheckClient();

                OpcNodeInfo nodeInfo = _client.BrowseNode(_options.InitialNode);
                return BrowseNode(nodeInfo);
            });
        }
        private Task<ITreeOpc> BrowseNode(OpcNodeInfo node)
        {
            return Task.Run(async ()=>{
                
                ITreeOpc treeItem;
                // Nodes with a DataType attribute become TagOpc, and all others become FolderOpc.
                if (node.Attribute(OpcAttribute.DataType) != null)
                    treeItem = new TagOpc();
                else
                    treeItem = new FolderOpc();

                treeItem.Name = node.Attribute(OpcAttribute.DisplayName).Value.ToString();
                treeItem.NodeId = node.Attribute(OpcAttribute.NodeId).Value.ToString();

                // Each child is awaited before the next, so children keep the order that
                // Children() returns.
                foreach (OpcNodeInfo n in node.Children())
                {
                    treeItem.Childrens.Add(await BrowseNode(n));
                }

                return treeItem;

            });

            
        }


        private void CheckClient()
        {
            if (_client == null)
            {
                // Numeric settings are cast straight to the OPC enums, so they must hold valid
                // enum values.
                OpcSecurityMode mode = (OpcSecurityMode)_options.SecurityMode;
                OpcSecurityAlgorithm algorithm = (OpcSecurityAlgorithm)_options.SecurityAlgorithm;

                _client = new OpcClient(_options.Url, new OpcSecurityPolicy(mode, algorithm));

                // An identity is set only when both the user and the password are non-empty.
                if (!string.IsNullOrEmpty(_options.User) && !string.IsNullOrEmpty(_options.Password))
                {
                    _client.Security.UserIdentity = new OpcClientIdentity(_options.User, _options.Password);
                }
            }

            // Checked on every call, so a cached client that has disconnected reconnects before
            // browsing.
            if (_client.State != OpcClientState.Connected)
            {
                _client.Connect();
            }
        }
    }
}
