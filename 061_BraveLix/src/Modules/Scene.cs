/*
 * Recalls and stores scenes on a mixer and reports the current scene through OnScene. Initialize
 * attaches the object to a mixer found by ID and registers it as that mixer's single scene module.
 * The other methods then send text commands through the mixer's TCP link. TF and DM consoles
 * address the scene_a library and other models address MIXER:Lib/Scene. Scene numbers are
 * range-checked per model family.
 */
using System.Collections.Generic;
using Crestron.SimplSharp;
using BraveLix.Main;
using BraveLix.Types;

namespace BraveLix.Modules
{
    public class Scene : Module
    {
        public DelegateUshort OnScene { get; set; }

        /// <summary>
        /// These are inclusive upper limits. TF and DM3 use maxSceneTf, other DM models use
        /// maxSceneDm, and all remaining models use maxSceneCLQL.
        /// </summary>
        private const int maxSceneTf = 99;
        private const int maxSceneDm = 500;
        private const int maxSceneCLQL = 300;
		
        internal void addModule()
        {
            if (_mixer.DictModuleScene.ContainsKey(1))
            {
                OnMsg((SimplSharpString)"Error: Scene Modul already exists.");
                return;
            }

            _mixer.DictModuleScene.TryAdd(1, this);
        }

        public void Initialize(int id)
        {
            // The broker's mixer registry is static, so this new Broker sees the mixers registered
            // through Broker.Instance.
            Broker _broker = new Broker();
            if (_broker.GetMixer(id) != null)
            {
                _mixer = (Mixer)_broker.GetMixer(id);
                OnInitComplete(1);
                addModule();
                return;
            }
            OnMsg((SimplSharpString)"Error: Mixer ID didn't exist");
        }

        public void Poll()
        {
            if (_mixer.isTF() || _mixer.isDM())
            {
                _mixer.TcpSend($"sscurrent_ex scene_a\n");
            }
            else
            {
                _mixer.TcpSend($"sscurrent_ex MIXER:Lib/Scene\n");
            }
        }

        public void ParseScene(int scene)
		{
			// DM models other than DM3 report scenes zero-based; for example a reported 4 is
			// raised as scene 5, which matches the numbering that Recall and Store accept.
			if(_mixer.isDM() == true && _mixer.isDM3() == false)
			{
                scene = scene + 1;
                OnScene((ushort)scene);
            }
			else
			{
                OnScene((ushort)scene);
            }       
		}

        public void Recall(int scene)
        {
            // DM3 is tested before the general DM branch, so it takes scenes 0 to 99 and sends
            // them unchanged.
            if (_mixer.isTF() || _mixer.isDM3())
            {
                if (scene >= 0 && scene <= maxSceneTf)
                    _mixer.TcpSend($"ssrecall_ex scene_a {scene}\n");
                else
                    OnMsg((SimplSharpString)"Error: Wrong scene number");
            }

            else if (_mixer.isDM())
            {
                // DM scenes 1 to 500 are sent as 0 to 499, and scene 0 is rejected.
                if (scene > 0 && scene <= maxSceneDm)
                    _mixer.TcpSend($"ssrecall_ex scene_a {scene - 1}\n");
                else
                    OnMsg((SimplSharpString)"Error: Wrong scene number");
            }

            else
            {
                if (scene >= 0 && scene <= maxSceneCLQL)
                    _mixer.TcpSend($"ssrecall_ex MIXER:Lib/Scene {scene}\n");
                else
                    OnMsg((SimplSharpString)"Error: Wrong scene number");
            }
        }

        public void Store(int scene)
        {
            if (_mixer.isTF() || _mixer.isDM3())
            {
                if (scene >= 0 && scene <= maxSceneTf)
                    _mixer.TcpSend($"ssupdate_ex scene_a {scene}\n");
                else
                    OnMsg((SimplSharpString)"Error: Wrong scene number");
            }

            else if (_mixer.isDM())
            {
                if (scene > 0 && scene <= maxSceneDm)
                    _mixer.TcpSend($"ssupdate_ex scene_a {scene - 1}\n");
                else
                    OnMsg((SimplSharpString)"Error: Wrong scene number");
            }

            else // CL, QL
            {
                if (scene >= 0 && scene <= maxSceneCLQL)
                    _mixer.TcpSend($"ssupdate_ex MIXER:Lib/Scene {scene}\n");
                else
                    OnMsg((SimplSharpString)"Error: Wrong scene number");
            }            
        }
 
    }
}
