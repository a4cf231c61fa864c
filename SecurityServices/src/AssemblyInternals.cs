using System.Runtime.CompilerServices;

// The UserInterface's action manager names the action its handlers are asked about (ActionEventArgs.Action).
[assembly: InternalsVisibleTo("TalvoNix.UserInterface")]
