// Stand-in for the outside KGFUtils settings library: the scripts name its namespace and call nothing of it.
namespace KGFUtils.Settings { }
