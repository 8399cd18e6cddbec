using UnityEngine;
using System.Collections.Generic;
using Packet;
using System;
using System.IO;

public class PlayerData
{
    #region CLASS

    /// <summary>
    /// Local player settings. Being [Serializable] lets DeepClone copy this object with
    /// BinaryFormatter, so every field type, including team, must be serializable too.
    /// </summary>
    [Serializable]
    public class PlayerLocalSaveData
    {

        /// <summary>
        /// 音樂開關
        /// </summary>
        public bool m_IsSoundOn = false;
        /// <summary>
        /// 音效開關
        /// </summary>
        public bool m_IsMusicOn = false;
        /// <summary>
        /// 聊天訊息顯示開關
        /// </summary>
        public bool m_IsMessageOn = false;

        /// <summary>
        /// 語系
        /// </summary>
        public SystemLanguage m_LastSelectLanguage;

        /// <summary>
        /// Facebook暱稱
        /// </summary>
        public string m_FacebookName = "KeyMan";
        /// <summary>
        /// Facebook 綁定開關-by server
        /// </summary>
        public bool m_IsBind = false;
   
        /// <summary>
        /// 玩家FB ID
        /// </summary>
        public string m_FacebookID;

        /// <summary>
        /// 玩家FB Mail
        /// </summary>
        public string m_FacebookMail;

        /// <summary>
        /// 公告自動開啟最後點擊日期
        /// </summary>
        public DateTime nextOpenNoticePageDate = DateTime.MinValue;
        
        public List<team> m_OwnedTeam = new List<team>();
        /// <summary>
        /// 已解鎖關卡清單
        /// </summary>
        public List<int> m_OpenedWorldList;

        /// <summary>
        /// 角色新獲得的id清單 
        /// </summary>
        public List<int> m_NewCharacterIDList = new List<int>();

        /// <summary>
        /// 最後離線時間
        /// </summary>
        public DateTime m_LastQuitTime;

        /// <summary>
        /// 登入時間
        /// </summary>
        public long m_LoginTime;

        public team m_CurrentTeam;

        public UIFilterWindow.SortTypeEnumList m_SortType;

        #region 公開函式
        /// <summary>
        /// 深層複製
        /// </summary>
        public PlayerLocalSaveData DeepClone()
        {
            // The object round-trips through a memory stream, so the copy shares no lists or other
            // reference fields with this one.
            using (var ms = new MemoryStream())
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                formatter.Serialize(ms, this);              // 內存型別的Stream
                // Deserialize reads from the current position, so the stream is rewound to the
                // start after writing.
                ms.Seek(0, SeekOrigin.Begin);               // Stream的指標要歸0，否則會拋出無法序列話異常

                return formatter.Deserialize(ms) as PlayerLocalSaveData;
            }
        }
        #endregion
    }


    #endregion CLASS PlayerLocalSaveData
}
