using bririlin.unity.graphics;
using bririlin.unity.native;
using bririlin.unity.panel;
using bririlin.unity.surface;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UiTests
    {
        private class NamePanel : FepPanel
        {
            public string pressed_;

            public override void ComponentAction(Component c, int type, int param)
            {
                pressed_ = ((Button)c).label_ + ":" + type;
            }

            public int Length(string s) => GetStringLength(s);
        }

        [Fact]
        public void TextPanelTakesThePlayersAnswer()
        {
            NamePanel panel = new NamePanel();
            TextBox box = new TextBox("a\bc", 8, 1, TextBox.ALPHA);
            box.SetMaxLength(4);
            panel.Add(new Label("名前"));
            panel.Add(box);
            panel.Add(new Button("決定|255,0,0"));
            panel.Add(new Button("戻る"));
            string prompt = null;
            BririlinPlugin.ask_ = p => { prompt = p; return "ぶりりんです"; };
            panel.Show();
            Assert.Contains("名前", prompt);
            Assert.Contains("[決定/戻る]: ac", prompt);
            Assert.Equal("ぶりりん", box.GetText());
            Assert.Equal("決定:" + FepPanel.BUTTON_PRESSED, panel.pressed_);
            BririlinPlugin.ask_ = p => null;
            panel.Show();
            Assert.Equal("ぶりりん", box.GetText());
            Assert.Equal("戻る:" + FepPanel.BUTTON_PRESSED, panel.pressed_);
            Assert.Equal(4, panel.Length("Aｱア"));
        }
    }
}
