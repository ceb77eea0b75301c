/*
 * Node contract for the plan tree, which links nodes through integer parent ids and child lists.
 */
namespace OPCUA.Admin.Model.Interface
{
    using System.Collections.Generic;

    public interface ITreeWinJALRATO
    {
        int Id { get; set; }
        string Name { get; set; }
        int ParentId { get; set; }
        List<ITreeWinJALRATO> Childrens { get; set; }
    }
}
