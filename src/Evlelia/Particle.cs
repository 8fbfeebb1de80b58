/*
 * Loads a prefab by file name as a model and drives its particle systems, either all together or
 * one at a time. SetData instantiates the prefab under this transform and calls AddPartsInfo on
 * it. The OnPartsInfoToListAdded override adds a ParticleInfo to f_particleInfos for each part it
 * receives that carries a ParticleSystem, and every other method works from that list. The public
 * Play/Stop/Pause/Clear, emission and colour calls take an optional part name and parent name: an
 * empty part name applies the call to every entry, otherwise GetParticleInfo picks the first
 * matching entry. SetColors stores a palette for a system, and LateUpdate then repaints that
 * system's live particles every frame after the base update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Evlelia
{
   
    public class Particle : Model
    {
        #region ParticleInfo Class

        /// <summary>
        /// Holds what is tracked for one particle system: its GameObject and ParticleSystem, a
        /// reusable buffer for GetParticles/SetParticles, the palette given to SetColors, and a
        /// colour for each buffer slot.
        /// </summary>
        public class ParticleInfo
        {
            public GameObject particleObject;
            public ParticleSystem particleSystem;
            /// <summary>
            /// Sized to maxParticles when the entry is created; LateUpdate replaces it with a
            /// larger array if maxParticles later grows past its length.
            /// </summary>
            public ParticleSystem.Particle[] particles;
            /// <summary>
            /// Indexed by buffer slot, not by particle identity. SetColors fills maxParticles
            /// entries, and LateUpdate appends entries when more particles are alive than the list
            /// holds.
            /// </summary>
            public List<Color> particlesColor = new List<Color>();
            /// <summary>
            /// The exact colours passed to SetColors. LateUpdate treats a particle whose colour
            /// equals one of these as already coloured.
            /// </summary>
            public List<Color> startColors = new List<Color>();
            /// <summary>
            /// Set by SetColors. LateUpdate skips the whole system while this is false.
            /// </summary>
            public bool colorChanged = false;

            public ParticleInfo()
            {
            }
        }

        #endregion
       
        #region 인스턴스변수

        /// <summary>
        /// One entry per registered part that carries a ParticleSystem. It is cleared whenever the
        /// loaded object is destroyed or replaced.
        /// </summary>
        private List<ParticleInfo> f_particleInfos = new List<ParticleInfo>();

        #endregion

        #region 연산자

        public Particle() : base() { }

        #endregion

        #region 생명주기

        /// <summary>
        /// Runs after the base LateUpdate each frame and touches only systems that are still alive
        /// and have had SetColors applied. Dead systems and systems without a palette keep their
        /// emitted colours.
        /// </summary>
        protected override void LateUpdate()
        {
            base.LateUpdate();

            if (f_particleInfos != null)
            {
                int count = 0, startColorCount = 0, maxParticles = 0;
                bool inStartColors = false;
                
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    ParticleSystem ps = particleInfo.particleSystem;
                    if (ps != null && ps.IsAlive())
                    {
                        if (particleInfo.colorChanged)
                        {
                            // Cached for the modulo below, which cycles through the palette when
                            // new slot colours are added.
                            startColorCount = particleInfo.startColors.Count;
                            maxParticles = ps.maxParticles;
                            if (particleInfo.particles == null || particleInfo.particles.Length < maxParticles)
                            {
                                // Grows the buffer so GetParticles can return every live particle.
                                // The buffer never shrinks.
                                particleInfo.particles = new ParticleSystem.Particle[maxParticles];
                            }
                            // count is the number of live particles copied into the front of the
                            // buffer, and only those slots are read or written below.
                            count = ps.GetParticles(particleInfo.particles);
                            if (particleInfo.particlesColor.Count < count)
                            {
                                // Adds one colour per missing slot, cycling the palette. Example:
                                // with 3 palette colours, 100 stored slot colours and 110 live
                                // particles, size is 10 and k runs 0,1,2,0,1,2,0,1,2,0.
                                int size = count - particleInfo.particlesColor.Count;
                                int k = 0;
                                Color c;

                                for (int i = 0; i < size; i++)
                                {
                                    k = i % startColorCount;
                                    c = particleInfo.startColors[k];
                                    particleInfo.particlesColor.Add(new Color(c.r, c.g, c.b, c.a));
                                }
                            }

                            // Walks the live particles in buffer order, so the slot colour applied
                            // depends on a particle's position in the buffer.
                            for (int i = 0; i < count; i++)
                            {
                                inStartColors = false;
                                foreach (Color color in particleInfo.startColors)
                                {
                                    // 파티클의 색은 바이트 정밀도(Color32)이므로 시작 색도 같은 정밀도로 비교한다
                                    if (particleInfo.particles[i].color == (Color)(Color32)color)
                                    {
                                        inStartColors = true;
                                        break;
                                    }
                                }
                                // A particle whose colour already equals a palette colour is left
                                // as is; any other particle is overwritten with the colour stored
                                // for its slot.
                                if (!inStartColors)
                                {
                                    particleInfo.particles[i].color = particleInfo.particlesColor[i];
                                }
                            }

                            // Writes back only the first count particles, which are the ones read
                            // above.
                            ps.SetParticles(particleInfo.particles, count);
                        }
                    }
                }
            }
        }

        #endregion

        #region GraphicObject 인터페이스

        /// <summary>
        /// 파일을 설정한다
        /// </summary>
        /// <param name="fileName">설정할 파일명 (fileName이 null이면 모델을 파괴한다)</param>
        public override void SetData(string fileName)
        {
            #region *.kwm 파일

            if (string.IsNullOrEmpty(fileName)) // fileName이 null일 경우
            {
                // With nothing loaded there is nothing to destroy, and the bookkeeping lists are
                // left as they are.
                if (f_object != null)
                {
                    Destroy(f_object);
                    f_object = null;

                    f_particleInfos.Clear();
                    // Drops the part, collider and particle records together with the destroyed
                    // object, so no list keeps references to it.
                    RemovePartsInfoAll();
                    RemoveColliderInfoAll();
                    RemoveParticleInfoAll();
                }
                return;
            }

            // prefab stays null when the resource lookup finds nothing, and then no object is
            // created.
            RsPrefab rsPrefab = resource.GetRsPrefab(fileName);
            GameObject prefab = rsPrefab != null ? rsPrefab.GetGameObject() : null;
            bool isLoad = false;

            #region 모델러(Modeler)에서 생성된 Model인 경우 처리
            if (f_object == null)
            {
                // Clears any part, collider and particle records left over, so the parts
                // registered for the new instance start from empty lists.
                RemovePartsInfoAll();
                RemoveColliderInfoAll();
                RemoveParticleInfoAll();
                if (prefab != null)
                {
                    isLoad = true;
                    // The instance is created and then parented to this transform. Its local
                    // position, rotation and scale are then copied from the prefab, so they apply
                    // relative to this model.
                    f_object = Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
                    f_object.transform.parent = transform;
                    f_object.transform.localPosition = prefab.transform.localPosition;
                    f_object.transform.localRotation = prefab.transform.localRotation;
                    f_object.transform.localScale = prefab.transform.localScale;
                }
                else if (!string.IsNullOrEmpty(fileName))
                {
                    DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                }
            }
            #endregion
            #region 코딩에 의해 생성된 Model인 경우 처리
            else if (f_object.name != fileName)
            {
                // Reached only when the current object's name differs from fileName. A call with
                // the same name as the loaded object changes nothing, which relies on the loaded
                // object being renamed to fileName below.
                RemovePartsInfoAll();
                RemoveColliderInfoAll();
                RemoveParticleInfoAll();
                if (f_object != null)
                {
                    Destroy(f_object);
                }
                // Cleared even when no replacement can be loaded, so the model is left empty
                // instead of pointing at a destroyed object.
                f_object = null;
                if (prefab != null)
                {
                    isLoad = true;
                    f_object = Instantiate(prefab, transform.localPosition, transform.rotation) as GameObject;
                    f_object.transform.parent = transform;
                    f_object.transform.localPosition = prefab.transform.localPosition;
                    f_object.transform.localRotation = prefab.transform.localRotation;
                    f_object.transform.localScale = prefab.transform.localScale;
                }
                else if (!string.IsNullOrEmpty(fileName))
                {
                    DebugWarning("[WARNING] File is not loaded! <" + fileName + ">");
                }
            }
            #endregion
            // True only when an instance was created on this call.
            if (isLoad)
            {
                f_object.name = fileName;
                AddPartsInfo(f_object, true);
                
                // Runs after AddPartsInfo and reapplies the stored render target, colour and alpha
                // to the freshly loaded object.
                SetRenderTarget(f_renderTarget, true);
                SetColor(f_color);
                SetAlpha(f_color.a);
            }
            #endregion
        }

        /// <summary>
        /// Override of the base hook. Parts whose GameObject has no ParticleSystem get no
        /// ParticleInfo.
        /// </summary>
        protected override void OnPartsInfoToListAdded(PartsInfo partsInfo)
        {
            if (partsInfo != null && partsInfo.gameObject != null)
            {
                ParticleSystem ps = partsInfo.gameObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;

                if (ps != null)
                {
                    // Seeds the part's colour with the system's current start colour.
                    partsInfo.color = ps.startColor;

                    AddParticleInfo(partsInfo.gameObject);
                }
            }
        }

        /// <summary>
        /// Part의 파티클 시작 색상에 Color를 반영한다
        /// </summary>
        /// <param name="color">반영할 색상</param>
        /// <param name="partsInfo">Parts 정보</param>
        protected override void ReflectColorToObject(Color color, PartsInfo partsInfo)
        {
            if (partsInfo != null)
            {
                ParticleInfo particleInfo = GetParticleInfo(partsInfo);
                if (particleInfo != null)
                {
                    // Only the start colour changes, so particles already emitted keep their
                    // colour until LateUpdate repaints them, and LateUpdate does that only when
                    // SetColors has been used.
                    particleInfo.particleSystem.startColor = color;
                }
            }
        }

        #endregion

        #region 인스턴스 메서드(Particle)

        /// <summary>
        /// Creates a ParticleInfo for a GameObject and appends it to f_particleInfos.
        /// </summary>
        private void AddParticleInfo(GameObject particleObject)
        {
            ParticleInfo particleInfo = new ParticleInfo();
            particleInfo.particleObject = particleObject;
            particleInfo.particleSystem = particleObject.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
            if (particleInfo.particleSystem != null)
            {
                // Preallocates the buffer LateUpdate passes to GetParticles.
                particleInfo.particles = new ParticleSystem.Particle[particleInfo.particleSystem.maxParticles];
            }
            // The entry is added even when the object has no ParticleSystem. Every per-entry
            // method checks for a null system before using it.
            f_particleInfos.Add(particleInfo);
        }

        /// <summary>
        /// ParticleInfo의 모든 정보를 삭제한다
        /// </summary>
        private void RemoveParticleInfoAll()
        {
            // Drops only the bookkeeping; the GameObjects and their particle systems are not
            // destroyed here.
            f_particleInfos.Clear();
            f_particleInfos.RemoveAll(e => e == null);
        }

        /// <summary>
        ///파티클 정보를 추출한다
        /// </summary>
        /// <param name="partsInfo">Parts 정보</param>
        /// <returns>파티클 정보</returns>
        protected ParticleInfo GetParticleInfo(PartsInfo partsInfo)
        {
            if (partsInfo != null && partsInfo.gameObject != null)
            {
                // Matches by GameObject reference and returns the first entry found, or null.
                return f_particleInfos.Find(c => c.particleObject == partsInfo.gameObject);
            }
            return null;
        }

        /// <summary>
        /// 파티클 정보를 추출한다
        /// </summary>
        /// <param name="particleName">파티클 객체명</param>
        /// <returns></returns>
        protected ParticleInfo GetParticleInfo(string particleName)
        {
            // Matches by object name only; when several systems share a name, the first in list
            // order is returned.
            return f_particleInfos.Find(c => c.particleObject.name == particleName);
        }

        /// <summary>
        /// 파티클 정보를 추출한다
        /// </summary>
        /// <param name="particleName">파티클 객체명</param>
        /// <param name="parentName">해당 파티클의 부모 객체명</param>
        /// <returns></returns>
        protected ParticleInfo GetParticleInfo(string particleName, string parentName)
        {
            // An empty parent name turns off the parent check, so the first entry with a matching
            // name wins.
            bool isEmpty_parentName = string.IsNullOrEmpty(parentName);

            foreach (ParticleInfo particleInfo in f_particleInfos)
            {
                if (particleInfo.particleObject.name == particleName)
                {
                    // With a parent name, an entry whose name matches must also satisfy
                    // Object.FindParentObject for that parent name; otherwise the search moves on
                    // to later entries with the same name.
                    if (isEmpty_parentName || (!isEmpty_parentName && Object.FindParentObject(parentName, particleInfo.particleObject)))
                    {
                        return particleInfo;
                    }
                }
            }

            // Null when nothing matches. The per-entry methods ignore null, so a named call with
            // an unknown name does nothing, or returns false or 0.
            return null;
        }

        /// <summary>
        /// 에니메이션을 시작한다
        /// </summary>
        /// <param name="loop">반복 여부</param>
        public void PlayAnimation(bool loop = false)
        {
            // Applies the same loop flag and Play call to every registered system.
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    PlayAnimation(loop, particleInfo);
                }
            }
        }

        protected void PlayAnimation(bool loop, ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                // The loop flag is written before Play, so the run that starts here already uses
                // it.
                particleInfo.particleSystem.loop = loop;
                particleInfo.particleSystem.Play();
            }
        }

        /// <summary>
        /// 에니메이션을 시작한다
        /// </summary>
        /// <param name="loop">반복 여부</param>
        /// <param name="partsName">에니메이션을 적용할 Parts 객체명</param>
        public void PlayAnimation(bool loop, string partsName, string parentName = null)
        {
            // A non-empty name affects at most one system: the first match found by
            // GetParticleInfo.
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 에니메이션 시작
            {
                PlayAnimation(loop, GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 에니메이션 시작
            {
                PlayAnimation(loop);
            }
        }

        /// <summary>
        /// 에니메이션을 정지한다
        /// </summary>
        public void StopAnimation()
        {
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    // Stop is applied to each registered system; entries without a system are
                    // skipped.
                    StopAnimation(particleInfo);
                }
            }
        }

        protected void StopAnimation(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                particleInfo.particleSystem.Stop();
            }
        }

        /// <summary>
        /// 에니메이션을 정지한다
        /// </summary>
        public void StopAnimation(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 에니메이션 정지
            {
                StopAnimation(GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 에니메이션 정지
            {
                StopAnimation();
            }
        }

        /// <summary>
        /// 에니메이션을 일시 정지한다
        /// </summary>
        public void PauseAnimation()
        {
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    // Pause is applied to each registered system; entries without a system are
                    // skipped.
                    PauseAnimation(particleInfo);
                }
            }
        }

        protected void PauseAnimation(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                particleInfo.particleSystem.Pause();
            }
        }

        /// <summary>
        /// 에니메이션을 일시 정지한다
        /// </summary>
        /// <param name="partsName">에니메이션을 적용할 Parts 객체명</param>
        public void PauseAnimation(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 에니메이션 일시정지
            {
                PauseAnimation(GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 에니메이션 일시정지
            {
                PauseAnimation();
            }
        }

        /// <summary>
        /// Returns true as soon as any system reports isPlaying. It returns false for an empty
        /// list.
        /// </summary>
        public bool IsAnimating()
        {
            bool res = false;
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    // The loop stops on the first true, so later systems are not queried.
                    res = IsAnimating(particleInfo);
                    if (res) break;
                }
            }
            return res;
        }

        protected bool IsAnimating(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                return particleInfo.particleSystem.isPlaying;
            }
            return false;
        }

        public bool IsAnimating(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                // False when the name matches no entry, even if other systems are playing.
                return IsAnimating(GetParticleInfo(partsName, parentName));
            }
            return IsAnimating();
        }

        /// <summary>
        /// 에니메이션을 중지하고 Particle Emitter가 내뿜은 입자들이 사라지게 만든다
        /// </summary>
        public void ClearAnimation()
        {
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    // Clear is applied to each registered system; entries without a system are
                    // skipped.
                    ClearAnimation(particleInfo);
                }
            }
        }

        protected void ClearAnimation(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                particleInfo.particleSystem.Clear();
            }
        }

        /// <summary>
        /// 에니메이션을 중지하고 Particle Emitter가 내뿜은 입자들이 사라지게 만든다
        /// </summary>
        /// <param name="partsName">에니메이션을 적용할 Parts 객체명</param>
        public void ClearAnimation(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 에니메이션 정지
            {
                ClearAnimation(GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 에니메이션 정지
            {
                ClearAnimation();
            }
        }

        /// <summary>
        /// Particle Emitter가 1초 동안 방출하는 입자의 수를 설정한다
        /// </summary>
        public void SetEmissionRate(float emissionRate)
        {
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    // Every system receives the same rate.
                    SetEmissionRate(emissionRate, particleInfo);
                }
            }
        }

        protected void SetEmissionRate(float emissionRate, ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                // Writes the ParticleSystem's emissionRate property directly.
                particleInfo.particleSystem.emissionRate = emissionRate;
            }
        }

        /// <summary>
        /// Particle Emitter가 1초 동안 방출하는 입자의 수를 설정한다
        /// </summary>
        /// <param name="emissionRate">Emission Rate</param>
        /// <param name="partsName">Emission Rate를 적용할 Parts 객체명</param>
        public void SetEmissionRate(float emissionRate, string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 Emission Rate를 설정
            {
                SetEmissionRate(emissionRate, GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 Emission Rate를 설정
            {
                SetEmissionRate(emissionRate);
            }
        }

        /// <summary>
        /// Particle Emitter가 1초 동안 방출하는 입자의 수를 반환한다
        /// </summary>
        public float GetEmissionRate()
        {
            // Returns the first non-zero rate in list order, or 0 when every system has rate 0 or
            // none are registered. Example: rates 0, 5, 8 give 5.
            float res = 0;
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    res = GetEmissionRate(particleInfo);
                    if (res != 0) break;
                }
            }
            return res;
        }

        protected float GetEmissionRate(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                return particleInfo.particleSystem.emissionRate;
            }
            return 0;
        }

        /// <summary>
        /// Particle Emitter가 1초 동안 방출하는 입자의 수를 반환한다
        /// </summary>
        public float GetEmissionRate(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                // A name that matches nothing yields 0, which cannot be told apart from a real
                // rate of 0.
                return GetEmissionRate(GetParticleInfo(partsName, parentName));
            }
            return GetEmissionRate();
        }

        /// <summary>
        /// Each system receives the same palette, but SetColors draws the random slot colours
        /// separately for each system.
        /// </summary>
        public void SetColors(Color[] colors)
        {
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    SetColors(colors, particleInfo);
                }
            }
        }

        /// <summary>
        /// 색상을 설정한다
        /// </summary>
        /// <param name="colors">설정할 색상의 배열</param>
        public void SetColors(Color[] colors, ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                // Read at call time. If maxParticles grows later, LateUpdate adds the missing slot
                // colours from the palette.
                int maxParticleCount = particleInfo.particleSystem.maxParticles;
                int colorLength = colors.Length;
                Color color = Color.white;

                // Turns on the per-frame repaint in LateUpdate for this system.
                particleInfo.colorChanged = true;
                // Both lists are rebuilt, so a second call replaces the earlier palette and slot
                // colours.
                particleInfo.startColors.Clear();
                particleInfo.particlesColor.Clear();
                
                for (int i = 0; i < colorLength; i++)
                {
                    particleInfo.startColors.Add(colors[i]);
                }
                // Fills one slot colour per possible particle, each picked from colors by
                // Random.NextInt. Example: colors {red, blue} with maxParticles 3 give startColors
                // [red, blue] and three picks such as [blue, red, blue].
                for (int i = 0; i < maxParticleCount; i++)
                {
                    color = colors[Random.NextInt(colorLength, 0)];
                    particleInfo.particlesColor.Add(new Color(color.r, color.g, color.b, color.a));
                }
            }
        }

        /// <summary>
        /// 색상을 설정한다
        /// </summary>
        /// <param name="colors">설정할 색상의 배열</param>
        /// <param name="partsName">color를 적용할 Parts 객체명</param>
        public void SetColors(Color[] colors, string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 색상 설정
            {
                SetColors(colors, GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 색상 설정
            {
                SetColors(colors);
            }
        }

        /// <summary>
        /// 파티클 에니메이션을 시작한다
        /// </summary>
        /// <param name="loop">반복 여부</param>
        public void Play(bool loop = false)
        {
            // Applies the same loop flag and Play call to every registered system.
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    Play(loop, particleInfo);
                }
            }
        }

        protected void Play(bool loop, ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                // The loop flag is set before Play, as in PlayAnimation.
                particleInfo.particleSystem.loop = loop;
                particleInfo.particleSystem.Play();
            }
        }

        /// <summary>
        /// 파티클 에니메이션을 시작한다
        /// </summary>
        /// <param name="loop">반복 여부</param>
        /// <param name="partsName">에니메이션을 적용할 Parts 객체명</param>
        public void Play(bool loop, string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 파티클 에니메이션 시작
            {
                // A non-empty name affects at most one system: the first match found by
                // GetParticleInfo.
                Play(loop, GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 파츠 에니메이션 시작
            {
                Play(loop);
            }
        }

        /// <summary>
        /// 파티클 에니메이션을 정지한다
        /// </summary>
        public void Stop()
        {
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    // Stop is applied to each registered system; entries without a system are
                    // skipped.
                    Stop(particleInfo);
                }
            }
        }

        protected void Stop(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                particleInfo.particleSystem.Stop();
            }
        }

        /// <summary>
        /// 파티클 에니메이션을 정지한다
        /// </summary>
        /// <param name="partsName">에니메이션을 적용할 Parts 객체명</param>
        public void Stop(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 파티클 에니메이션 정지
            {
                Stop(GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 파츠 에니메이션 정지
            {
                Stop();
            }
        }

        /// <summary>
        /// 파티클 에니메이션을 일지정지한다
        /// </summary>
        public void Pause()
        {
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    // Pause is applied to each registered system; entries without a system are
                    // skipped.
                    Pause(particleInfo);
                }
            }
        }

        protected void Pause(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                particleInfo.particleSystem.Pause();
            }
        }

        /// <summary>
        /// 파티클 에니메이션을 일지정지한다
        /// </summary>
        /// <param name="partsName">에니메이션을 적용할 Parts 객체명</param>
        public void Pause(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName)) // partsName이 null이 아니면 해당 파츠만 파티클 에니메이션 일시정지
            {
                Pause(GetParticleInfo(partsName, parentName));
            }
            else // partsName이 null이면 모든 파츠에 파츠 에니메이션 일시정지
            {
                Pause();
            }
        }
        
        /// <summary>
        /// True when at least one system reports isPlaying. The loop stops at the first one, and an
        /// empty list gives false.
        /// </summary>
        public bool IsPlaying()
        {
            bool res = false;
            if (f_particleInfos != null)
            {
                foreach (ParticleInfo particleInfo in f_particleInfos)
                {
                    res = IsPlaying(particleInfo);
                    if (res) break;
                }
            }
            return res;
        }

        protected bool IsPlaying(ParticleInfo particleInfo)
        {
            if (particleInfo != null && particleInfo.particleSystem != null)
            {
                return particleInfo.particleSystem.isPlaying;
            }
            return false;
        }

        public bool IsPlaying(string partsName, string parentName = null)
        {
            if (!string.IsNullOrEmpty(partsName))
            {
                // False when the name matches no entry, even if other systems are playing.
                return IsPlaying(GetParticleInfo(partsName, parentName));
            }
            return IsPlaying();
        }

        #endregion
    }
}
