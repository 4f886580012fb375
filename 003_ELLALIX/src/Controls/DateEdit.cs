using System;
using System.Windows.Forms;

namespace ELLALIX.Controls
{
    /// <summary>
    /// 可为空的日期框：不勾选时 Text 为 ""，表示未填日期
    /// </summary>
    public class DateEdit : UserControl
    {
        private DateTimePicker m_Picker = new DateTimePicker();

        public DateEdit()
        {
            m_Picker.Dock = DockStyle.Fill;
            m_Picker.ShowCheckBox = true;
            m_Picker.Format = DateTimePickerFormat.Short;
            m_Picker.Checked = false;
            Controls.Add(m_Picker);
        }

        /// <summary>
        /// 早于 DateTimePicker.MinDate 的值（如设计器的 new DateTime(0L)）表示空
        /// </summary>
        public DateTime DateTime
        {
            get { return m_Picker.Value; }
            set
            {
                if (value >= DateTimePicker.MinimumDateTime)
                    m_Picker.Value = value;
                m_Picker.Checked = value >= DateTimePicker.MinimumDateTime;
            }
        }

        /// <summary>
        /// 窗体设为 true：只显示日期
        /// </summary>
        public bool IsDate { get; set; }

        public override string Text
        {
            get { return m_Picker.Checked ? m_Picker.Value.ToString("yyyy-MM-dd") : ""; }
            set
            {
                if (value == "")
                    m_Picker.Checked = false;
                else
                    DateTime = DateTime.Parse(value);
            }
        }
    }
}
