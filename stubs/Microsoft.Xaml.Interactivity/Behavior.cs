// Stand-in for the Microsoft.Xaml.Behaviors.WinUI.Managed package (not served here): the members
// the app uses. A behavior attaches to an element listed under Interaction.Behaviors in XAML and
// gets OnAttached / OnDetaching with AssociatedObject set.
using Microsoft.UI.Xaml;

namespace Microsoft.Xaml.Interactivity;

public abstract class Behavior : DependencyObject
{
    public DependencyObject? AssociatedObject { get; private set; }

    public void Attach(DependencyObject associatedObject)
    {
        AssociatedObject = associatedObject;
        OnAttached();
    }

    public void Detach()
    {
        OnDetaching();
        AssociatedObject = null;
    }

    protected virtual void OnAttached() { }

    protected virtual void OnDetaching() { }
}

public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    public new T? AssociatedObject => (T?)base.AssociatedObject;
}

public sealed class BehaviorCollection : DependencyObjectCollection
{
}

/// <summary>The attached property Interaction.Behaviors: its behaviors attach to the element it is set on.</summary>
public static class Interaction
{
    public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
        "Behaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null, OnBehaviorsChanged));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        if (obj.GetValue(BehaviorsProperty) is not BehaviorCollection behaviors)
        {
            behaviors = new BehaviorCollection();
            obj.SetValue(BehaviorsProperty, behaviors);
        }
        return behaviors;
    }

    public static void SetBehaviors(DependencyObject obj, BehaviorCollection value) => obj.SetValue(BehaviorsProperty, value);

    private static void OnBehaviorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        foreach (var behavior in (e.OldValue as BehaviorCollection)?.OfType<Behavior>() ?? Enumerable.Empty<Behavior>()) behavior.Detach();
        foreach (var behavior in (e.NewValue as BehaviorCollection)?.OfType<Behavior>() ?? Enumerable.Empty<Behavior>()) behavior.Attach(d);
    }
}
