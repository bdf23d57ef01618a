/*
 * One rendered chat row: Initialize receives a RectTransform callback named instantiateOutSide and
 * a contact-name lookup returning Maybe, Bind attaches a ChatItem, Clear detaches it, and height
 * and readiness are exposed for layout.
 */
using System;
using Functional.Maybe;
using Recyclers.Infraestructure.Presenters;
using UnityEngine;
using Recyclers.Domain.Models;

namespace Recyclers.Domain.Presentations
{
    public interface ChatItemView
    {
        RectTransform RectTransform { get; }
        ChatItem Model { get; }
        bool Ready { get; }
        void Initialize(Action<RectTransform> instantiateOutSide, Func<string, Maybe<string>> contactNameProvider);
        float GetModelHeight();
        void Clear();
        void Bind(ChatItem chatItem);
        void Resized();
    }
}
