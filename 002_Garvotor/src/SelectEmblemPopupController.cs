/*
 * Popup screen listing emblems so the user can pick one. The opening bundle carries the current
 * emblem id, which marks the matching item. Choosing an item, or pressing OK, reports the choice
 * to analytics, emits the id once on the subject, completes it and hides the popup. Close or
 * Escape completes the subject without a value and destroys the popup. The emblem list arrives
 * asynchronously through AddEmblems, which the presenter calls.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Presentation.Clans.Emblems;
using Almenix.Presentation.Navigations;
using Almenix.Presentation.Services;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Functional.Maybe;
using static Functional.Maybe.MaybeReturns;

public class SelectEmblemPopupController : ScreenLifeCycle, SelectEmblemView
{
    public GridLayoutGroup grid;
    public Button OkButton;
    public Button CloseButton;

    private SelectEmblemPresenter presenter;
    private Maybe<String> selectedEmblemId;
    /// <summary>
    /// Id emitted by the OK button if no item has been tapped yet.
    /// </summary>
    private string selectedEmblem = "Emblem0";
    private readonly Subject<string> subject = new Subject<string>();
    private readonly CompositeDisposable disposable = new CompositeDisposable();

    /// <summary>
    /// Callers receive at most one id, then completion; a close yields completion only.
    /// </summary>
    public IObservable<string> GetObservable()
    {
        return subject;
    }

    public static Bundle GetBundle(string selectedEmblemId)
    {
        var bundle = new Bundle();
        bundle.Set(selectedEmblemId);
        return bundle;
    }

    /// <summary>
    /// The current id must be read before the presenter starts, because AddEmblems uses it to mark
    /// the matching item.
    /// </summary>
    public override void OnCreate(Bundle bundle)
    {
        selectedEmblemId = bundle.Get<string>();
        presenter = SelectEmblemViewFactory.ProvidePresenter(this);
        presenter.OnStart();
        // The OK button starts hidden.
        OkButton.gameObject.SetActive(false);
        disposable.Add(OkButton.OnClickAsObservable().Subscribe(_ =>
        {
            presenter.OnBadgeSelected(selectedEmblem);
            subject.OnNext(selectedEmblem);
            // Complete, then dispose, so subscribers see the value and the end of the stream
            // before the subject is torn down.
            subject.OnCompleted();
            subject.Dispose();
            // Only deactivated, not destroyed, so OnDestroy and its disposal run later when the
            // object is destroyed.
            gameObject.SetActive(false);
        }));

        disposable.Add(CloseButton.OnClickAsObservable().Subscribe(_ => OnCloseButtonPressed()));
    }

    private void OnCloseButtonPressed()
    {
        // Completes with no value, which tells callers the choice was cancelled.
        subject.OnCompleted();
        Destroy(gameObject);
    }

    public override void OnPause()
    {
    }

    public override void OnResume(string referral)
    {
    }

    private void Update()
    {
        // The back key, Escape on desktop, behaves like the close button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseButtonPressed();
        }
    }

    private void OnDestroy()
    {
        // Disposes the button and item subscriptions together.
        disposable.Dispose();
    }

    public void AddEmblems(IList<global::Almenix.Core.Domain.Clans.Emblem> emblemList)
    {
        foreach (global::Almenix.Core.Domain.Clans.Emblem emblem in emblemList)
        {
            // Instantiates one prefab per emblem and names the slot after the emblem id.
            GameObject slot = Instantiate(Resources.Load("Clans/Items/EmblemItem")) as GameObject;
            var emblemItemController = slot.GetComponent<EmblemItemController>();
            emblemItemController.gameObject.name = emblem.Id;
            // Marks the item matching the emblem id passed in through the bundle. The comparison
            // also works when the bundle carries no id.
            emblemItemController.Button.isOn = string.Equals(selectedEmblemId.OrElseDefault(), emblem.Id);
            // Looked up by ResourceId, not Id; unknown resources fall back to the default shield
            // sprite.
            emblemItemController.SetSprite(EmblemSpriteService.GetSprite(emblem.ResourceId));
            emblemItemController.transform.SetParent(grid.transform);
            emblemItemController.transform.localScale = Vector3.one;
            emblemItemController.transform.localPosition = Vector3.zero;
            // Selecting an item ends the popup at once, the same way the OK button does, with this
            // emblem's id.
            disposable.Add(emblemItemController.Button.OnSelectAsObservable().Subscribe(_ =>
            {
                selectedEmblem = emblem.Id;
                presenter.OnBadgeSelected(selectedEmblem);
                subject.OnNext(selectedEmblem);
                subject.OnCompleted();
                subject.Dispose();
                gameObject.SetActive(false);
            }));
        }
    }
}
