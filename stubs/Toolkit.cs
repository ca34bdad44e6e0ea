/*
 * Stand-in for the host program's task toolkit. ITRM Gallery only names these namespaces in its
 * using directives and calls nothing in them.
 */
namespace GARRETRA.Tasks.Toolkit { internal static class Toolkit { } }
namespace GARRETRA.Tasks.Toolkit.Controls { internal static class Controls { } }
namespace GARRETRA.Tasks.Toolkit.Helpers { internal static class Helpers { } }
namespace GARRETRA.Tasks.Toolkit.Layout { internal static class Layout { } }
namespace GARRETRA.Tasks.Toolkit.Reporting { internal static class Reporting { } }
