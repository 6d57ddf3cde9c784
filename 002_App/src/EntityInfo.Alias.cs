// EntityInfo (IEntityDescriptor.GetParent, ItemSequence) is the point context of the project
// (ProjectManager.SaveChanges reads a source's GetChecker().GetParent() as a PointContext and
// takes its database id and record from it).
global using EntityInfo = PointContext;
