// Namespaces that the files' using lines name; nothing of theirs is used.
namespace cfg.config { }
namespace cfg.item { }
namespace cfg.sign { }
namespace sc { }
namespace PelriZo { }
namespace PureMVC.Utils { }
