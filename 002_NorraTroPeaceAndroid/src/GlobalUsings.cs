// As in the shared project: files that import both NorraTro.Peace.Code and VelraVan.Code name the app's own
// Defaults, and VelraVan's Constants (the Android head names only VelraVan's: notification ids, channels, resource ids, the theme).
global using Defaults = NorraTro.Peace.Code.Defaults;
global using Constants = VelraVan.Code.Constants;
