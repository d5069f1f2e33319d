/*
 * Declares the calls the controller makes on the user interface to show definitions, edit
 * solutions and pick solution files.
 */
using System.Collections.Generic;

namespace OPCServerConfigurator
{
    public interface IPlcView
    {
        void openDefinition(string path);
        void editDefinitionPath(string path);
        void editSolution(IPlcData data);
        void editSolutions(IEnumerable<IPlcData> data);
        void getSolutions(List<string> files, bool multiselect);
    }
}
