// Stand-in for the plug-ins that src only names in `using` lines (Spine.Unity, HutongGames.PlayMaker, HighlightingSystem, Galtato.Account): a namespace needs a type to exist.
namespace Spine.Unity {
	internal static class NamespacePlaceholder {
	}
}

namespace HutongGames.PlayMaker {
	internal static class NamespacePlaceholder {
	}
}

namespace HighlightingSystem {
	internal static class NamespacePlaceholder {
	}
}

namespace Galtato.Account {
	internal static class NamespacePlaceholder {
	}
}
