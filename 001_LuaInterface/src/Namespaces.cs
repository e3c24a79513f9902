// Namespaces that some files import but that supply no type the code uses; declared empty so
// those using lines resolve.
namespace Global { }
namespace DataTable { }
namespace ProtocolBuf { }
namespace Properties { }
namespace GameData { }
namespace DNHelper { }
namespace SmithCache { }
namespace BridaFen.CommonEvent { }
namespace BelriRix { }
namespace MotionFrame { }
namespace LitJson { }
