/// <summary>
/// Describes an entity by its name, bindings and parent, and says whether it has a project point.
/// </summary>
public interface IEntityDescriptor {
    Binding2[] GetBindings();
    bool HasProjectPoint();
    string GetName();
    EntityInfo GetParent();
}
