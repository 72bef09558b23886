// The file and folder targets of the actions and integrations use the file system family of
// Seagull.Repository.FileTargets (this assembly's own copies are kept out of the build).
global using Seagull.Repository.FileTargets;
