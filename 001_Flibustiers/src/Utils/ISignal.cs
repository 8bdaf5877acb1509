using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

namespace Utils
{
    /// <summary>The listening side of a <see cref="Signal{T}"/>.</summary>
    public interface ISignal<T>
    {
        void Subscribe(Lifetime lifetime, Action<T> listener);
    }
}
