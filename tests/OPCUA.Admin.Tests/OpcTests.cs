/*
 * Tests OpcService reading a node tree from a server, and OpcLocalService flattening that tree
 * into NodeOpc rows, saving them and rebuilding a tree from the database. The second test changes
 * the tree and saves it again, so that added, renamed and removed nodes are all checked against
 * the stored rows.
 */
using Microsoft.Extensions.Options;
using OPCUA.Admin.Model.Configuration;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;
using OPCUA.Admin.Repository;
using OPCUA.Admin.Service;

namespace OPCUA.Admin.Tests;

public class OpcTests : DatabaseTest
{
    private static OpcService Server(string url) => new(Options.Create(new OpcSettings
    {
        Url = url,
        InitialNode = "ns=2;s=Plant",
        SecurityMode = 1,
        SecurityAlgorithm = 2
    }));

    // "Folder(child,...)" with children in name order: the local tree comes back in the database's order
    private static string Names(ITreeOpc node) =>
        node.Name + (node is TagOpc ? "" : "(" + string.Join(",", node.Childrens.Select(Names).Order()) + ")");

    [Fact]
    public async Task ServerTreeHasFoldersAndTags()
    {
        var tree = await Server("plant.nodes").GetTree();

        Assert.Equal("Plant(Line 1(Batch,Temperature),Line 2())", Names(tree));
        // Tree indexes follow the server's order, where Batch comes after Temperature, unlike the
        // sorted string above.
        Assert.Equal("ns=2;s=Line1.Batch", tree.Childrens[0].Childrens[1].NodeId);
        Assert.IsType<FolderOpc>(tree.Childrens[1]);
    }

    [Fact]
    public async Task SavedNodesAreAddedRenamedAndRemovedThenReadAsTree()
    {
        var local = new OpcLocalService(new DataContext());
        var tree = await Server("plant.nodes").GetTree();

        var nodes = await local.GetFormatedNode(tree);
        await local.SaveNodes(nodes);

        // The flattened list starts with the root, whose ParentId is empty, and every other node's
        // ParentId is its parent's NodeId.
        Assert.Equal(("ns=2;s=Plant", ""), (nodes[0].NodeId, nodes[0].ParentId));
        Assert.Contains(nodes, x => x.NodeId == "ns=2;s=Line1.Batch" && x.ParentId == "ns=2;s=Line1" && x.NodetypeOpc == NodeOpcTypeEnum.Tag);
        Assert.Equal(5, new DataContext().NodesOpc.Count());

        var line1 = tree.Childrens[0];
        line1.Childrens[1].Name = "Batch number";
        line1.Childrens.Add(new TagOpc { NodeId = "ns=2;s=Line1.Speed", Name = "Speed" });
        tree.Childrens.RemoveAt(1);
        await local.SaveNodes(await local.GetFormatedNode(tree));

        // A new context and service read back only what was stored.
        var saved = await new OpcLocalService(new DataContext()).GetTree();
        Assert.Equal("Plant(Line 1(Batch number,Speed,Temperature))", Names(saved));
        Assert.Equal(5, new DataContext().NodesOpc.Count());
    }
}
