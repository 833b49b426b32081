/*
 * Declares the SCADACommands class, which as written has no members.
 */
namespace Fenviria.NShape.SCADA
{
    public class SCADACommands
    {
    }
}
