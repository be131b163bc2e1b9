// Stand-in for the Microsoft.Xaml.Behaviors.WinUI.Managed package (not served here): the members
// the app uses. A behavior attaches to an element listed under Interaction.Behaviors in XAML and
// gets OnAttached / OnDetaching with AssociatedObject set.
using Microsoft.UI.Xaml;
using Windows.Foundation.Collections;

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
            // XAML adds the behaviors to this collection after it is set, so each one attaches as it comes in.
            behaviors.VectorChanged += (sender, e) =>
            {
                if (e.CollectionChange == CollectionChange.ItemInserted && sender[(int)e.Index] is Behavior behavior) behavior.Attach(obj);
            };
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
