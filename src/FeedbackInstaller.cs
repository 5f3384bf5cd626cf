/*
 * Zenject installer that binds controller type T as one shared instance for both IInitializable
 * and FeedbackController, and binds A as the single IFeedbackRequestChecker.
 */
using UnityEngine;
using Zenject;
using Feedback;

public class FeedbackInstaller<T, A> : Installer<FeedbackInstaller<T, A>>
    where T :FeedbackController 
    where A : IFeedbackRequestChecker
{
    public override void InstallBindings()
    {
        Container.Bind(typeof(IInitializable), typeof(FeedbackController)).To<T>().AsSingle();

        Container.Bind<IFeedbackRequestChecker>().To(typeof(A)).AsSingle();
    }
}
