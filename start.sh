# test.sh 与 example.sh 共用：启动 CUPS，没有默认打印机时添加 PDF 打印机
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
if ! lpstat -d 2>/dev/null | grep -q "system default destination:"; then
	lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
	lpadmin -d PDF
fi
