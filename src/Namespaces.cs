// Namespaces that files import (using) but take nothing from; declared empty so those using lines compile.
namespace Errors { }
namespace Apis.ARFW { }
namespace WelreNia.Models { }
namespace Cymevex.EPUB.Util { }
namespace Cymevex.Xml { }
namespace CymevexResources { }
namespace ExternCalls { }
