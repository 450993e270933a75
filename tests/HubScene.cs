// Parts of the "Game Prefab" the hub's settings and loading panel hold that the shared builder leaves out:
// the sound manager's mixer and snapshots, the pause menu's social and version widgets, the loading
// screen's "did you know" snippet. Built into the registered prefab, so every manager instance has them.
using MITEVIK;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Manager = MITEVIK.MITEVIK;

static class HubScene {
    public const string SiteUrl = "https://example.org/pizzacade";

    public static void AddSettings(GameObject prefab) {
        var m = prefab.GetComponent<Manager>();
        Host.Prefab("Settings", go => {
            go.transform.SetParent(m.pauseMenu.transform, false);
            m.soundManager.mixer = new AudioMixer();
            m.soundManager.paused = new AudioMixerSnapshot();
            m.soundManager.unpaused = new AudioMixerSnapshot();
            foreach (var (name, method) in new[] { ("SFX Volume", "setSFXVolume"), ("Music Volume", "setMusicVolume") }) {
                var slider = GameScenes.Add<Slider>(go.transform, name);
                slider.minValue = -80f;
                slider.maxValue = 0f;
                slider.onValueChanged.AddDynamicPersistentListener(m.soundManager, method);
            }
            var social = GameScenes.Add<RSocialButton>(go.transform, "Facebook");
            social.url = SiteUrl;
            social.gameObject.AddComponent<Button>().onClick.AddPersistentListener(social, "navigateToURL", "");
            var version = GameScenes.Add<RVersionTextSetter>(go.transform, "Version");
            version.buildVersionText = version.gameObject.AddComponent<Text>();
            var snippet = GameScenes.Add<RSnippetGenerator>(m.loadingScreen.transform, "Snippet");
            snippet.text = snippet.gameObject.AddComponent<Text>();
            snippet.xmlFile = StoreScenes.Data("Snippets");
        });
    }
}
