/*
 * Shows one ranking entry as a tile that a recycler view reuses for different rows. Bind writes
 * the item's texts and switches child objects on or off, based on the item and on global
 * Configuration flags. Initialize must run before RectTransform is read, because it caches that
 * component. The laurel sprite comes from MedalSpriteService, keyed by the 1-based position.
 */
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;
using UsersRanking.Presentation;
using UsersRanking.Presentation.Services;
using UsersRanking.Widget;

public class ItemTileController : MonoBehaviour, RecyclerViewItem
{
    public Text Position;
    public Text Title;
    public Text Subtitle;
    public Text Score;
    public Text AltScoreValue;
    public GameObject Laurel;
    public GameObject HighlightedUser;
    public GameObject StandardUser;
    public GameObject ScoreContainer;
    public GameObject AltScore;
    public GameObject Avatar;

    /// <summary>
    /// Null until Initialize caches it.
    /// </summary>
    private RectTransform rectTransform;

    /// <summary>
    /// Zero-based row index, set by Bind before ConfigureLaurel reads it.
    /// </summary>
    public int Index { get; set; }

    public RectTransform RectTransform { get { return rectTransform; } }

    public void Initialize()
    {
        this.rectTransform = GetComponent<RectTransform>();
    }

    public void Disable()
    {
        this.gameObject.SetActive(false);
    }

    public void Enable()
    {
        this.gameObject.SetActive(true);
    }

    public void Bind(RankingItem rankingItem, int index)
    {
        this.Index = index;
        // Shown 1-based, so index 0 displays "1".
        this.Position.text = ConvertToRankingPosition(index).ToString();
        this.Title.text = rankingItem.Title;

        this.ConfigureSubtitle(rankingItem.SubTitle);
        this.ConfigureScore(rankingItem.PrimaryScore);
        // Must come after Index is assigned above, since the laurel depends on it.
        this.ConfigureLaurel();
        this.ConfigureHighlight(rankingItem);
        this.ConfigureAvatar();
    }

    private void ConfigureAvatar()
    {
        if (UsersRanking.Core.Configurations.Configuration.HideAvatar)
            this.Avatar.gameObject.SetActive(false);
        else
            this.Avatar.gameObject.SetActive(true);
    }

    private void ConfigureSubtitle(string subtitle)
    {
        if (UsersRanking.Core.Configurations.Configuration.HideSubtitle)
            HideSubtitle();
        else
            ShowSubtitle(subtitle);
    }

    private void ShowSubtitle(string subtitle)
    {
        this.Subtitle.text = subtitle;
        this.Subtitle.gameObject.SetActive(true);
    }

    private void HideSubtitle()
    {
        this.Subtitle.gameObject.SetActive(false);
    }

    private void ConfigureHighlight(RankingItem rankingItem)
    {
        // The two user variants are exclusive: each branch turns one on and the other off.
        if (rankingItem.Highlight)
            HighlightUser();
        else
            StandarizeUser();
    }

    private void ConfigureScore(string score)
    {
        if (UsersRanking.Core.Configurations.Configuration.HideScore)
            HideScore();
        else
            ShowScore(score);
    }

    private void ShowScore(string score)
    {
        ScoreContainer.gameObject.SetActive(true);
        // When the score is hidden, the text is not updated and keeps its earlier value.
        this.Score.text = score;
    }

    private void HideScore()
    {
        ScoreContainer.gameObject.SetActive(false);
    }

    private void HighlightUser()
    {
        HighlightedUser.SetActive(true);
        StandardUser.SetActive(false);
    }

    private void StandarizeUser()
    {
        StandardUser.SetActive(true);
        HighlightedUser.SetActive(false);
    }

    private int ConvertToRankingPosition(int index)
    {
        return index + 1;
    }

    private void ConfigureLaurel()
    {     
        // Visible only for indexes 0, 1 and 2, meaning positions 1 to 3.
        this.Laurel.SetActive(Index < 3);

        // The lookup runs for every row. When the Maybe is empty, Do skips the lambda, so the
        // image keeps its current sprite.
        MedalSpriteService.GetMedalOf(Index + 1)
                          .Do(sprite =>
                          {
                              this.Laurel.GetComponent<Image>().sprite = sprite;
                          });
    }
}
