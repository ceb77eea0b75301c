/*
 * Keeps a tree of OPC nodes as flat NodesOpc rows, each identified by its NodeId and ParentId
 * pair. GetTree rebuilds the tree by loading the root row and then querying children level by
 * level. GetFormatedNode turns a tree back into a flat list with parent links filled in. SaveNodes
 * then makes the table match such a list by deleting, renaming and adding rows.
 */
namespace OPCUA.Admin.Service;

using Microsoft.EntityFrameworkCore;
using OPCUA.Admin.Model.Entities;
using OPCUA.Admin.Model.Enum;
using OPCUA.Admin.Model.Interface;
using OPCUA.Admin.Model.Opc;
using OPCUA.Admin.Repository;
using OPCUA.Admin.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

public class OpcLocalService : IOpcLocalService
{
    private readonly DataContext _context;

    public OpcLocalService(DataContext context)
    {
        _context = context;
    }



    public Task<ITreeOpc> GetTree()
    {
        // The root is the first row whose ParentId is empty; if there is none, BrowseNode returns
        // null.
        var rootNode = _context.NodesOpc.FirstOrDefault(x => x.ParentId == string.Empty);

        return BrowseNode(rootNode);
    }


    /// <summary>
    /// Walks depth-first. Each child's rows get the current node's NodeId as their ParentId, and
    /// each subtree's results are sorted by NodeId descending.
    /// </summary>
    public Task<List<NodeOpc>> GetFormatedNode(ITreeOpc node, string parentId = "")
    {
        return Task.Run(async () =>
        {
            List<NodeOpc> nodes = new();
            nodes.Add(await GetNode(node, parentId));

            foreach (var tchild in node.Childrens)
            {
                foreach (var child in (await GetFormatedNode(tchild, node.NodeId)).OrderByDescending(o => o.NodeId))
                {
                    // A NodeId already in the list is dropped, ignoring case, so a node reached
                    // twice keeps only its first occurrence.
                    if (!nodes.Any(n => string.Equals(n.NodeId, child.NodeId, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        nodes.Add(child);
                    }
                }
            }

            return nodes;
        });
    }

    public async Task SaveNodes(List<NodeOpc> list)
    {
        var exist = await _context.NodesOpc.ToListAsync();

        // Rows whose pair is missing from the list are deleted and saved before any rename or add.
        var removeList = exist.Where(x => !list.Any(l => l.NodeId == x.NodeId && l.ParentId == x.ParentId)).ToList();
        foreach (var remove in removeList)
            _context.NodesOpc.Remove(remove);

        await _context.SaveChangesAsync();

        // Pairs found both in the list and in the snapshot whose Name differs get the list's Name.
        var updateItems = list.Join(exist, list => new { list.NodeId, list.ParentId }, exist => new { exist.NodeId, exist.ParentId }, (list, exist) => new { list, exist })
                .Where(a => a.exist.Name != a.list.Name)
                .Select(a => a.list).ToList();
        
        foreach (var update in updateItems)
        {
            var item = await _context.NodesOpc.FirstOrDefaultAsync(x => x.NodeId == update.NodeId && x.ParentId == update.ParentId);
            if (item is not null)
            {
                item.Name = update.Name;
            }
        }
        await _context.SaveChangesAsync();
        // Duplicate pairs in the list collapse to one new row, taking the first entry's Name and
        // type.
        var addItems = list.Where(l => !exist.Any(e => e.NodeId == l.NodeId && e.ParentId == l.ParentId))
            .GroupBy(l => new { l.NodeId, l.ParentId }, l => new { l.Name, l.NodetypeOpc }, (key, g) => new NodeOpc { NodeId=key.NodeId,ParentId=key.ParentId, Name=g.First().Name, NodetypeOpc=g.First().NodetypeOpc  });
        foreach (var add in addItems)
        {
            if(_context.NodesOpc.FirstOrDefault(x => x.NodeId == add.NodeId && x.ParentId==add.ParentId)==null)
                await _context.NodesOpc.AddAsync(add);
        }
        

        await _context.SaveChangesAsync();

    }

    private Task<NodeOpc> GetNode(ITreeOpc node, string parentId)
    {
        return Task.Run(() =>
        {
            return NodeOpc.GetEntity(node, parentId);
        });
    }

    private async Task<ITreeOpc> BrowseNode(NodeOpc node)
    {
        if (node == null)
        {
            return null;
        }

        // Any type other than Folder becomes a TagOpc.
        ITreeOpc treeOpc = new TagOpc();
        if (node.NodetypeOpc == NodeOpcTypeEnum.Folder)
        {
            treeOpc = new FolderOpc();
        }
        treeOpc.NodeId = node.NodeId;
        treeOpc.ParentId = node.ParentId;
        treeOpc.Name = node.Name;

        // Runs one query per node, so loading the tree costs one query for every row reached.
        var nodes = await _context.NodesOpc.Where(x => x.ParentId == node.NodeId).ToListAsync();

        foreach (var nodeData in nodes)
        {
            treeOpc.Childrens.Add(await BrowseNode(nodeData));
        }

        return treeOpc;
    }
}
