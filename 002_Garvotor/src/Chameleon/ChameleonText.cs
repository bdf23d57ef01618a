/*
 * Applies a named style from ChameleonStyler to the Text on the same GameObject. Refresh sets the
 * font, color, best-fit size, italic and upper case. It runs on Awake, every frame in the editor
 * outside play mode, and in any frame where the styler reports IsUpdated. In play mode, Update
 * also builds a drop shadow and an underline the first time they are needed, redraws them on style
 * updates, and shortens overlong text. The shadow is a new GameObject put in the label's place
 * with the label reparented under it, and the underline is an Image child of the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



namespace Chameleon {
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    public class ChameleonText : MonoBehaviour {
        /// <summary>
        /// Style value that turns all styling off: Refresh and the play-mode part of Update return
        /// at once.
        /// </summary>
        public const string NoneStyle = "None";
        private const float MinFontSizePercentage = 0.5f;
        
        [Tooltip("Font Style")]
        public string Style = NoneStyle;

        private Text label;
    
        private GameObject shadowGO;
        private Text shadowText;
        private RectTransform shadowRectTransform;
        private RectTransform textRectTransform;
        private bool shadowMaked;
        /// <summary>
        /// Shadow layout captured right after it copied the label's layout. RefreshShadow restores
        /// it before adding the offset, so repeated refreshes do not push the shadow further each
        /// time.
        /// </summary>
        private ChameleonRectTransformExtensions.RectTransformInfo initialShadowRectTransformInfo;
    
        private GameObject underLineGO;
        private Image underLineImage;
        private RectTransform underLineRectTransform;
        private bool underLineMaked;
        private HorizontalLayoutGroup layoutGroup;
        private static readonly Color shadowTextColor = new Color(0, 0, 0, 0.5f);

        void Awake() {
            CheckLabel();
            Refresh();
        }
        
        void Update() {
            // In the editor outside play mode the style is reapplied every frame so edits show at
            // once; at runtime it is reapplied only when the styler flags a change.
            var updateIt = Application.isEditor && !Application.isPlaying;
            var styleUpdated = ChameleonStyler.GetInstance().IsUpdated();
            if (updateIt || styleUpdated) {
                Refresh();
            }
            
            if (Application.isPlaying) {
                if (NoneStyle.Equals(Style)) {
                    return;
                }
                
                var fontCss = FontStyleResolver.ProvideFontCSS(Style);
                if (fontCss == null) {
                    return;
                }

                CheckShadow(styleUpdated, fontCss);
                CheckUnderline(styleUpdated, fontCss);
                if (fontCss.ellipsis) {
                    label.Ellipsis();
                }
            }
        }

        public void Refresh() {
            if (NoneStyle.Equals(Style)) {
                return;
            }
            
            var fontCss = FontStyleResolver.ProvideFontCSS(Style);
            if (fontCss == null) {
                throw new MissingReferenceException($"Missing Style '{Style}' of '{gameObject.name}'");
            }

            // An empty font slot, or an asset that is not a Font, ends Refresh before the color,
            // size, italic or case are touched.
            var font = FontStyleResolver.ProvideFont(fontCss.fontType) as Font;
            if (font == null) {
                return;
            }

            CheckLabel();
            label.font = font;

            CheckFontColor(fontCss);
            CheckAutoSize(fontCss);
            CheckFontStyle(fontCss);
            CheckUpperCase(fontCss);
        }
        
        private FontCSS GetFontCss() {
            return NoneStyle.Equals(Style) ? null : FontStyleResolver.ProvideFontCSS(Style);
        }
        
        private void CheckFontColor(FontCSS fontCss) {
            if (fontCss.fontColor != FontColor.KeepColor) {
                label.color = FontStyleResolver.ProvideFontColor(fontCss.fontColor);
            }
        }
        
        private void CheckAutoSize(FontCSS fontCss) {
            var fontSize = FontStyleResolver.ProvideFontSize(fontCss.fontSize);
            if (fontCss.autoSize) {
                label.resizeTextForBestFit = true;
                // With the default sizes, FontSize.FIVE gives a fontSize and max of 44 and a
                // best-fit floor of half that, 22.
                label.fontSize = label.resizeTextMaxSize = fontSize;
                label.resizeTextMinSize = (int) (fontSize * MinFontSizePercentage);
            } else {
                // fontSize is only written when autoSize is on; otherwise the label keeps its own
                // size.
                label.resizeTextForBestFit = false;
            }
        }
        
        private void CheckUpperCase(FontCSS fontCss) {
            if (fontCss.upperCase && !string.IsNullOrEmpty(label.text)) {
                // Rewrites the text itself, so a later style without upperCase does not bring back
                // the original case.
                label.text = label.text.ToUpper();
            }
        }
        
        private void CheckFontStyle(FontCSS fontCss) {
            if (fontCss.italic) {
                // Only the italic bit is set or cleared, so a bold setting on the label survives.
                label.fontStyle |= FontStyle.Italic;
            } else {
                label.fontStyle &= ~FontStyle.Italic;
            }
        }
        
        private void CheckUnderline(bool force, FontCSS fontCss) {
            if (fontCss.underline) {
                RefreshUnderLine(force, fontCss.underlineThickness);
            }
        }

        private void CheckShadow(bool force, FontCSS fontCss) {
            if (fontCss.shadow) {
                RefreshShadow(force, fontCss.shadowDistance);
            }
        }

        private void CheckLabel() {
            if (label == null) {
                label = gameObject.GetComponent<Text>();
            }
        }
        
        /// <summary>
        /// Taking the label's sibling index puts the shadow where the label was in draw order. The
        /// label then becomes the shadow's child, so it draws above the shadow.
        /// </summary>
        private void DoMakeShadow(int shadowDistance) {
            textRectTransform = GetComponent<RectTransform>();
            
            shadowGO = new GameObject(gameObject.name + "Shadow");
            shadowGO.transform.SetParent(transform.parent);
            shadowGO.transform.SetSiblingIndex(transform.GetSiblingIndex());
            
            shadowText = shadowGO.AddComponent<Text>();
            shadowText.raycastTarget = false;
            shadowRectTransform = shadowGO.GetComponent<RectTransform>();
            shadowRectTransform.localScale = Vector3.one;
            
            textRectTransform.Clone(shadowRectTransform);
            initialShadowRectTransformInfo = shadowRectTransform.GetInfo();
            textRectTransform.SetParent(shadowRectTransform);
                
            shadowMaked = true;

            RefreshShadow(true, shadowDistance);
        }

        private void RefreshShadow(bool force, int shadowDistance) {
            if (!shadowMaked) {
                DoMakeShadow(shadowDistance);
                return;
            }

            // Without force, work is done only when the label's text differs from the shadow's, so
            // text changes carry over but nothing else is recomputed.
            if (!force && shadowText.text == label.text) {
                return;
            }
            // Stretch text
            textRectTransform.localScale = Vector3.one;
            textRectTransform.Stretchify();
            
            // Reset shadow
            shadowRectTransform.ApplyInfo(initialShadowRectTransformInfo);
            // Worked through for shadowDistance 3: the shadow moves 3 right and 3 down from its
            // captured place, and the stretched label inside it moves 3 left and 3 up. The label
            // therefore lands on its original spot and the shadow shows 3 units to its lower
            // right.
            shadowRectTransform.anchoredPosition = new Vector2(shadowRectTransform.anchoredPosition.x + shadowDistance,
                shadowRectTransform.anchoredPosition.y - shadowDistance);
            
            // Move text up
            textRectTransform.anchoredPosition = new Vector2(textRectTransform.anchoredPosition.x - shadowDistance,
                textRectTransform.anchoredPosition.y + shadowDistance);
            
            // Clone Settings
            shadowText.Clone(label);
            shadowText.CloneResizeText(label);

            shadowText.color = shadowTextColor;
            shadowText.text = label.text;
        }

        /// <summary>
        /// The parent gets a HorizontalLayoutGroup and a ContentSizeFitter, reusing them when
        /// present, so it sizes itself to the label's preferred size. The line itself is an Image
        /// added as the label's last child.
        /// </summary>
        private void DoMakeUnderLine(int underlineThickness) {
            textRectTransform = GetComponent<RectTransform>();
            var parent = transform.parent.gameObject;

            layoutGroup = parent.GetComponent<HorizontalLayoutGroup>();
            if (layoutGroup == null) {
                layoutGroup = parent.AddComponent<HorizontalLayoutGroup>();
            }

            layoutGroup.childControlWidth = layoutGroup.childControlHeight = true;
            layoutGroup.childForceExpandWidth = layoutGroup.childForceExpandHeight = false;

            var sizeFitter = parent.GetComponent<ContentSizeFitter>();
            if (sizeFitter == null) {
                sizeFitter = parent.AddComponent<ContentSizeFitter>();
            }

            sizeFitter.horizontalFit = sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            
            underLineGO = new GameObject(gameObject.name + "UnderLine");
            underLineGO.transform.SetParent(transform);
            underLineGO.transform.SetAsLastSibling();
            
            underLineImage = underLineGO.AddComponent<Image>();
            underLineImage.raycastTarget = false;
            underLineRectTransform = underLineGO.GetComponent<RectTransform>();
            underLineRectTransform.localScale = transform.localScale;
            
            underLineMaked = true;

            RefreshUnderLine(true, underlineThickness);
            
        }
              
        private void RefreshUnderLine(bool force, int underlineThickness) {
            if (!underLineMaked) {
                DoMakeUnderLine(underlineThickness);
                return;
            }

            // Non-forced calls do nothing, so the line's color and thickness only follow the label
            // when the styler reports an update.
            if (!force) {
                return;
            }
            
            underLineImage.color = label.color;

            underLineRectTransform.StretchifyToBottom(underlineThickness);
            // Bottom padding equal to the thickness makes the fitted parent grow by the line's
            // height.
            layoutGroup.padding.bottom = underlineThickness;
        }
    }
}
