// Stand-in for DevExpress.XtraEditors (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
// The stand-in's own helpers are shared with its other assemblies only.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DevExpress.XtraGrid")]
[assembly: InternalsVisibleTo("DevExpress.XtraTreeList")]
