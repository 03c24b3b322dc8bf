// Namespaces that the game's files import and that hold none of the types they use.
namespace LORDELIX { }
namespace LORDELIX.UI { }
namespace SM { }
