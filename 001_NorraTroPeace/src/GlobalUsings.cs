// "Defaults" named bare in files that import both NorraTro.Peace.Code and VelraVan.Code always means the app's own defaults.
global using Defaults = NorraTro.Peace.Code.Defaults;
// Likewise "Constants" (NorraTro.Peace.Code.Constants forwards the few VelraVan.Code.Constants members that such files name).
global using Constants = NorraTro.Peace.Code.Constants;
