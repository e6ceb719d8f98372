// Namespaces of the product that this library imports but takes no type from.
namespace Renlenor.GTVB.PromptMessage { }
namespace Renlenor.GT.DataManager { }
namespace Renlenor.Utilities { }
namespace GTVB { }
namespace VoyagerCommonUI { }
namespace ApplicationWideUINameSpace { }
