// The browser side of the agent pages (Pages/Agent, Pages/Actions): preferences, dictation,
// read-back, the chat input, attached images, diagrams, text size, screen wake lock and scrolling.
// Served as _content/Brimera.CarreWebComponents.Agent/agent.js.
(function () {
    // Preferences kept in the browser, under an "agent." prefix.
    window.agentPrefs = {
        get: function (key) { try { return localStorage.getItem('agent.' + key); } catch (e) { return null; } },
        set: function (key, value) { try { localStorage.setItem('agent.' + key, value); } catch (e) { } },
        remove: function (key) { try { localStorage.removeItem('agent.' + key); } catch (e) { } }
    };

    // Dictation through the browser's speech recognition; results go back to WebSpeechRecognizer.
    var recognition = null;
    function recognizer() { return window.SpeechRecognition || window.webkitSpeechRecognition; }
    window.agentDictation = {
        supported: function () { return !!recognizer(); },
        start: function (ref, language) {
            var Recognition = recognizer();
            if (!Recognition) { ref.invokeMethodAsync('OnDictationError', 'non-supporte'); return false; }
            if (recognition) { try { recognition.abort(); } catch (e) { } }
            var current = new Recognition();
            current.lang = language || 'fr-FR';
            current.interimResults = true;
            current.continuous = false;
            current.onresult = function (e) {
                var text = '';
                for (var i = 0; i < e.results.length; i++) text += e.results[i][0].transcript;
                ref.invokeMethodAsync('OnDictation', text);
            };
            current.onerror = function (e) { current.failed = true; ref.invokeMethodAsync('OnDictationError', e.error || 'demarrage'); };
            current.onend = function () {
                if (recognition === current) recognition = null;
                if (!current.failed) ref.invokeMethodAsync('OnDictationEnd');
            };
            recognition = current;
            try { current.start(); } catch (e) { recognition = null; ref.invokeMethodAsync('OnDictationError', 'demarrage'); return false; }
            return true;
        },
        stop: function () {
            var current = recognition;
            recognition = null;
            if (current) { current.onend = null; current.onerror = null; current.onresult = null; try { current.abort(); } catch (e) { } }
        }
    };

    // Read-back through the browser's speech synthesis; the end of a reading goes back to WebSpeechSynthesizer.
    var utterance = null;
    function speak(text, onEnd) {
        var u = new SpeechSynthesisUtterance(text);
        u.lang = 'fr-FR';
        u.onend = u.onerror = function () { if (utterance === u) utterance = null; if (onEnd) onEnd(); };
        utterance = u;
        speechSynthesis.speak(u);
    }
    window.agentSpeech = {
        // Speaking an empty text during a click unlocks the speaker on iOS.
        prime: function () { if (window.speechSynthesis) speak('', null); },
        say: function (text) { if (window.speechSynthesis) speak(text, null); },
        speakText: function (text, ref) {
            if (!window.speechSynthesis || !text) return false;
            speechSynthesis.cancel();
            speak(text, function () { ref.invokeMethodAsync('OnSpeechEnd'); });
            return true;
        },
        // A reading stopped on request does not report its end: the page handles that itself.
        stop: function () {
            if (!window.speechSynthesis) return;
            if (utterance) { utterance.onend = utterance.onerror = null; utterance = null; }
            speechSynthesis.cancel();
        },
        textOf: function (selector) { var el = document.querySelector(selector); return el ? el.innerText : ''; }
    };

    // The chat input grows with its text; Enter sends the form, Shift+Enter adds a line.
    window.agentChatInput = {
        init: function (id) {
            var input = document.getElementById(id);
            if (!input || input.dataset.agentInit) return;
            input.dataset.agentInit = '1';
            var grow = function () { input.style.height = 'auto'; input.style.height = input.scrollHeight + 'px'; };
            input.addEventListener('input', grow);
            input.addEventListener('keydown', function (e) {
                if (e.key === 'Enter' && !e.shiftKey && !e.isComposing) {
                    e.preventDefault();
                    // The value is sent to the page before the form is submitted.
                    input.dispatchEvent(new Event('input', { bubbles: true }));
                    if (input.form) input.form.requestSubmit();
                    setTimeout(grow, 0);
                }
            });
        }
    };

    // An image joined to the question, as base64 and its MIME type, through Agent.OnImageReady:
    // picked, photographed, pasted or dropped on the input.
    function sendImage(ref, file) {
        if (!file || !/^image\//.test(file.type)) return;
        var reader = new FileReader();
        reader.onload = function () {
            var url = reader.result;
            ref.invokeMethodAsync('OnImageReady', url.substring(url.indexOf(',') + 1), file.type);
        };
        reader.readAsDataURL(file);
    }
    window.agentImage = {
        init: function (id, ref) {
            var input = document.getElementById(id);
            if (!input || input.dataset.agentImage) return;
            input.dataset.agentImage = '1';
            input.addEventListener('paste', function (e) {
                var items = (e.clipboardData && e.clipboardData.files) || [];
                if (items.length) { e.preventDefault(); sendImage(ref, items[0]); }
            });
            input.addEventListener('dragover', function (e) { e.preventDefault(); });
            input.addEventListener('drop', function (e) {
                var files = e.dataTransfer && e.dataTransfer.files;
                if (files && files.length) { e.preventDefault(); sendImage(ref, files[0]); }
            });
        },
        pick: function (ref, camera) {
            var chooser = document.createElement('input');
            chooser.type = 'file';
            chooser.accept = 'image/*';
            if (camera) chooser.setAttribute('capture', 'environment');
            chooser.onchange = function () { sendImage(ref, chooser.files && chooser.files[0]); };
            chooser.click();
        }
    };

    // Diagrams of the answers, when the page has loaded the mermaid library.
    window.agentRenderMermaid = function () {
        if (window.mermaid && mermaid.run) return mermaid.run({ querySelector: '.markdown .mermaid:not([data-processed])' });
    };

    // The text size of the conversation: normal, grand or tresgrand, kept as a preference.
    window.agentTextSize = function (size) {
        document.documentElement.setAttribute('data-agent-taille', size || 'normal');
        window.agentPrefs.set('taillePolice', size || 'normal');
    };
    document.documentElement.setAttribute('data-agent-taille', window.agentPrefs.get('taillePolice') || 'normal');

    // The screen stays on while the agent page is shown.
    var wakeLock = null;
    window.agentWakeLock = {
        hold: function () {
            if (!navigator.wakeLock || wakeLock) return;
            navigator.wakeLock.request('screen').then(function (l) { wakeLock = l; }).catch(function () { });
        },
        release: function () { if (wakeLock) { wakeLock.release(); wakeLock = null; } }
    };

    window.agentScroll = {
        bottom: function (smooth) {
            document.querySelectorAll('.agent-scroll').forEach(function (el) {
                el.scrollTo({ top: el.scrollHeight, behavior: smooth ? 'smooth' : 'auto' });
            });
            window.scrollTo({ top: document.body.scrollHeight, behavior: smooth ? 'smooth' : 'auto' });
        }
    };

    // A native shell may take the audio for a voice call; in a browser there is nothing to do.
    window.agentNative = window.agentNative || { voice: function (on) { } };
})();
