/// <summary>
/// Namespaces that some files still import with a using line; the code that lived in them is not
/// part of this project any more, so they hold nothing.
/// </summary>
namespace Utility { }
namespace Prebattle { }
namespace CellClass { }
namespace CourseSystem { }
