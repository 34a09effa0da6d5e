// Stand-in for the TigerForge library (not shipped): the project only imports its namespace
// (`using TigerForge;`), so an empty declaration lets those lines compile.
namespace TigerForge
{
}
